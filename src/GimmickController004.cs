/*
 * Each button steps its own digit from 0 to 9 and then back to 0. It writes that digit into the
 * manager's inputList at the button's position among the manager's children and has the manager
 * check and save the whole combination. A solve wipes the SGMK004 save and clears the puzzle.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GimmickController004
/// </summary>
public class GimmickController004 : MonoBehaviour {
	private GimmickController004Manager gimmickController004Manager;
	public Text buttonText;

	private void Awake() {
		gimmickController004Manager = transform.parent.GetComponent<GimmickController004Manager>();
	}

	public void OnButtonClick() {
		if (gimmickController004Manager.GetClearStatus()) {
			return;
		}

		// int.Parse throws if the label is not an integer, so this relies on the label always
		// holding a digit.
		int index = int.Parse(buttonText.text);
		if (index >= 9) {
			index = 0;
		} else {
			index++;
		}

		// The text's parent is the button object the manager listed; an object the manager does
		// not find falls back to index 0.
		int buttonIndex = gimmickController004Manager.GetButtonIndexFromGameObject(buttonText.transform.parent);
		gimmickController004Manager.inputList[buttonIndex] = index;

		buttonText.text = index.ToString();

		bool isSolved = gimmickController004Manager.CheckAvailable();
		if (isSolved) {
			PlayerPrefs.DeleteKey("SGMK004");
			PlayerPrefs.Save();

			gimmickController004Manager.GameClear();
			SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
		} else {
			
		}
	}

}
