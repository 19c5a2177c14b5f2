/*
 * Each button toggles between an off sprite and an on sprite and uses the sprite's name as its
 * state. It mirrors that state into the manager's inputList, then asks the manager to check and
 * save. A solve wipes the SGMK006 save and clears the puzzle.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GimmickController006
/// </summary>
public class GimmickController006 : MonoBehaviour {
	private GimmickController006Manager gimmickController006Manager;
	public Image buttonImage;

	private void Awake() {
		gimmickController006Manager = transform.parent.GetComponent<GimmickController006Manager>();

		if (buttonImage != null) {
			// Names the current sprite as off, so the first click's name test treats the button as
			// off; the manager's Start later switches saved buttons on.
			buttonImage.sprite.name = gimmickController006Manager.buttonOffFileName;
		}
	}

	public void OnButtonClick() {
		if (gimmickController006Manager.GetClearStatus()) {
			return;
		}

		string fileName = string.Empty;
		// The image sits on the button object itself, so its own transform is the key into the
		// manager's list.
		int buttonIndex = gimmickController006Manager.GetButtonIndexFromGameObject(buttonImage.transform);
		if (buttonImage.sprite.name.Equals(gimmickController006Manager.buttonOffFileName)) {
			fileName = gimmickController006Manager.buttonOnFileName;
			gimmickController006Manager.inputList[buttonIndex] = true;
		} else {
			fileName = gimmickController006Manager.buttonOffFileName;
			gimmickController006Manager.inputList[buttonIndex] = false;
		}

		buttonImage.sprite = gimmickController006Manager.spriteAtlasGimmick.GetSprite(fileName);
		// The name is set after GetSprite so that the next click's Equals test matches one of the
		// two file names.
		buttonImage.sprite.name = fileName;

		bool isSolved = gimmickController006Manager.CheckAvailable();
		if (isSolved) {
			PlayerPrefs.DeleteKey("SGMK006");
			PlayerPrefs.Save();

			gimmickController006Manager.GameClear();
			SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
		} else {
			
		}
	}

}
