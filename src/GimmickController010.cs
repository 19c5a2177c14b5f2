/*
 * Advances a letter button to the following entry of the parent manager's selectList, records the
 * new index in that button's input slot, and lets the manager judge and save the whole entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimmickController010 : MonoBehaviour
{
	private GimmickController010Manager gimmickController010Manager;

	public Text buttonText;

	void Awake()
	{
		gimmickController010Manager = transform.parent.GetComponent<GimmickController010Manager>();
	}

	public void OnButtonClick()
	{
		if (gimmickController010Manager.GetClearStatus() == true) {
			return;
		}
		
		int selectListIndex = gimmickController010Manager.GetSelectListIndexFromString(buttonText.text);

		// Index 9, the last letter, wraps to 0.
		if (selectListIndex >= gimmickController010Manager.selectList.Length - 1) {
			selectListIndex = 0;
		} else {
			selectListIndex++;
		}

		int buttonIndex = gimmickController010Manager.GetButtonIndexFromGameObject(buttonText.transform.parent);

		gimmickController010Manager.inputList[buttonIndex] = selectListIndex;
		buttonText.text = gimmickController010Manager.selectList[selectListIndex];
		
		if (gimmickController010Manager.CheckAvailable() == true) {
			// The check above saved the input under this key. Removing it here means a solved
			// entry is not loaded back later.
			PlayerPrefs.DeleteKey("SGMK010");
			PlayerPrefs.Save();
			gimmickController010Manager.GameClear();
			GameManager.Instance.PlaySoundEffect("se_gimmick");	
		} else {
		}
	}
}
