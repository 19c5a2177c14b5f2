/*
 * Each button steps its own digit from 0 to 9 and then back to 0. It stores that digit in the
 * manager's inputList at the button's position among the manager's children and has the manager
 * check and save the combination. A solve wipes the SGMK008 save and clears the puzzle.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GimmickController008
/// </summary>
public class GimmickController008 : MonoBehaviour {
	private GimmickController008Manager gimmickController008Manager;
	public Text buttonText;

	private void Awake() {
		gimmickController008Manager = transform.parent.GetComponent<GimmickController008Manager>();
	}

	public void OnButtonClick() {
		if (gimmickController008Manager.GetClearStatus()) {
			return;
		}

		// int.Parse throws on a label that is not an integer, so labels are expected to hold
		// digits.
		int index = int.Parse(buttonText.text);
		if (index >= 9) {
			index = 0;
		} else {
			index++;
		}

		// The text's parent is the listed button; an object the manager does not find maps to
		// index 0.
		int buttonIndex = gimmickController008Manager.GetButtonIndexFromGameObject(buttonText.transform.parent);
		gimmickController008Manager.inputList[buttonIndex] = index;

		buttonText.text = index.ToString();

		bool isSolved = gimmickController008Manager.CheckAvailable();
		if (isSolved) {
			PlayerPrefs.DeleteKey("SGMK008");
			PlayerPrefs.Save();

			gimmickController008Manager.GameClear();
			SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
		} else {
			
		}
	}

}
