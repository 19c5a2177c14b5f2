/*
 * Steps a button's label to the next symbol in the parent manager's list, stores that index in the
 * manager's slot for this button, and has the manager check and save all slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimmickController009 : MonoBehaviour
{
	private GimmickController009Manager gimmickController009Manager;

	public Text buttonText;

	void Awake()
	{
		gimmickController009Manager = transform.parent.GetComponent<GimmickController009Manager>();
	}

	public void OnButtonClick()
	{
		if (gimmickController009Manager.GetClearStatus() == true) {
			return;
		}
		
		int selectListIndex = gimmickController009Manager.GetSelectListIndexFromString(buttonText.text);

		// Wraps after the last symbol, so index 9 returns to 0. A label missing from the list
		// reads as 0 and so becomes 1.
		if (selectListIndex >= gimmickController009Manager.selectList.Length - 1) {
			selectListIndex = 0;
		} else {
			selectListIndex++;
		}

		int buttonIndex = gimmickController009Manager.GetButtonIndexFromGameObject(buttonText.transform.parent);

		gimmickController009Manager.inputList[buttonIndex] = selectListIndex;
		buttonText.text = gimmickController009Manager.selectList[selectListIndex];

		if (gimmickController009Manager.CheckAvailable() == true) {
			// CheckAvailable has just saved the input under this key, so deleting it leaves no
			// stored entry once the puzzle is solved.
			PlayerPrefs.DeleteKey("SGMK009");
			PlayerPrefs.Save();
			gimmickController009Manager.GameClear();
			GameManager.Instance.PlaySoundEffect("se_gimmick");
		} else {
		}
	}
}
