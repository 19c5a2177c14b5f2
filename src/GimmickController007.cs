/*
 * Each button cycles its label through the manager's selectList, wrapping from the last entry to
 * the first. It stores the new list index in the manager's inputList and asks the manager to check
 * and save. A solve wipes SGMK007 and clears the puzzle.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GimmickController007
/// </summary>
public class GimmickController007 : MonoBehaviour {
	private GimmickController007Manager gimmickController007Manager;
	public Text buttonText;

	private void Awake() {
		gimmickController007Manager = transform.parent.GetComponent<GimmickController007Manager>();
	}

	public void OnButtonClick() {
		if (gimmickController007Manager.GetClearStatus()) {
			return;
		}

		// A label not found in selectList reads as index 0, so the click moves it to the second
		// entry. With ten entries, index 9 wraps to 0.
		int selectListIndex = gimmickController007Manager.GetSelectListIndexFromString(buttonText.text);
		if (selectListIndex >= gimmickController007Manager.selectList.Length - 1) {
			selectListIndex = 0;
		} else {
			selectListIndex++;
		}

		int buttonIndex = gimmickController007Manager.GetButtonIndexFromGameObject(buttonText.transform.parent);
		gimmickController007Manager.inputList[buttonIndex] = selectListIndex;

		buttonText.text = gimmickController007Manager.selectList[selectListIndex];

		bool isSolved = gimmickController007Manager.CheckAvailable();
		if (isSolved) {
			PlayerPrefs.DeleteKey("SGMK007");
			PlayerPrefs.Save();

			gimmickController007Manager.GameClear();
			SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
		} else {
			
		}
	}

}
