using UnityEngine;
using UnityEngine.UI;
using SaveGameFree;

/// <summary>
/// Attached to each hint row button; forwards clicks to the SelectHintController four transforms
/// up.
/// </summary>
public class SelectHintButton : MonoBehaviour
{
	// Hint index (index 0 for first one).
	public int hintIndex = 0;
	// HintItemConfig
	public HintItem hintItem;

	private void PlaySoundEffect (string key)
	{
		// The "SOUND" pref is read as a mute flag: true means silent.
		bool isMute = PlayerPrefsX.GetBool ("SOUND");
		if (isMute == false) {
			SeManager.Instance.PlayImmediately (key);
		}
	}

	// Click to hint
	public void OnClickHint ()
	{
		PlaySoundEffect ("se_button1");
		// Depends on the prefab nesting depth; moving the button in the hierarchy makes this
		// lookup return null and the branches below throw.
		SelectHintController controller = transform.parent.parent.parent.parent.GetComponent<SelectHintController> ();
		if (hintItem != null) {
			if (hintItem.unlockHint == true) {
				// Display detail notice.
				controller.RefreshDetailView (hintItem, false);
			} else {
				// Message for unlock hint.
				controller.DisplayMessageForUnlockHint (hintItem, hintIndex);
			}
		}
	}

	// Click to answer
	public void OnClickAnswer ()
	{
		PlaySoundEffect ("se_button1");
		SelectHintController controller = transform.parent.parent.parent.parent.GetComponent<SelectHintController> ();
		if (hintItem != null) {
			// Unlocked answers open the detail view directly; locked ones ask whether to watch a
			// video first.
			if (hintItem.unlockAnswer == true) {
				// Display detail notice.
				controller.RefreshDetailView (hintItem, true);
			} else {
				// Message for unlock answer.
				controller.DisplayMessageForUnlockAnswer (hintItem, hintIndex);
			}
		}
	}


}
