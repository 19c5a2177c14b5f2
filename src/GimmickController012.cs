/*
 * Rotates a button's letter to the next entry in the parent manager's list, writes that index into
 * the button's slot, and asks the manager to check and save the five slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimmickController012 : MonoBehaviour
{
	private GimmickController012Manager gimmickController012Manager;

	public Text buttonText;

	void Awake()
	{
		gimmickController012Manager = transform.parent.GetComponent<GimmickController012Manager>();
	}

	public void OnButtonClick()
	{
		if (gimmickController012Manager.GetClearStatus() == true) {
			return;
		}
		
		int selectListIndex = gimmickController012Manager.GetSelectListIndexFromString(buttonText.text);
		
		// Index 9 wraps back to 0.
		if (selectListIndex >= gimmickController012Manager.selectList.Length - 1) {
			selectListIndex = 0;
		} else {
			selectListIndex++;
		}
		
		int buttonIndex = gimmickController012Manager.GetButtonIndexFromGameObject(buttonText.transform.parent);
		
		gimmickController012Manager.inputList[buttonIndex] = selectListIndex;
		buttonText.text = gimmickController012Manager.selectList[selectListIndex];
		
		if (gimmickController012Manager.CheckAvailable() == true) {
			// The check just stored the input under this key, and deleting it means a solved entry
			// is not reloaded.
			PlayerPrefs.DeleteKey("SGMK012");
			PlayerPrefs.Save();
			gimmickController012Manager.GameClear();
			GameManager.Instance.PlaySoundEffect("se_gimmick");
		} else {
		}
	}
}
