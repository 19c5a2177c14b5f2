/*
 * Drives one arrow button of a sequence puzzle. Each press appends the button sprite's name to the
 * manager's shared input list. Once that list is as long as the seven-name answer, the manager
 * judges it. A wrong sequence raises the manager's blink flag and starts a new list, and every
 * button's Update then flashes while the flag is up.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimmickController011 : MonoBehaviour
{
	public Image buttonImage;

	private GimmickController011Manager gimmickController011Manager;

	private const float defaultAllTimeOut = 0.5f;
	private const float defaultAllTimeElapsed = 0.0f;
	private const float defaultTimeOut = 0.07f;
	private const float defaultTimeElapsed = 0.0f;
	
	private float allTimeOut = 0.5f;
	private float allTimeElapsed = 0.0f;
	private float timeOut = 0.07f;
	private float timeElapsed = 0.0f;
	
	void Awake()
	{
		gimmickController011Manager = transform.parent.GetComponent<GimmickController011Manager>();
	}

	private void InitializeBlinkTime()
	{
		if (this.allTimeOut != 0.5f) {
			this.allTimeOut = defaultAllTimeOut;
		}
		
		if (this.allTimeElapsed != 0.0f) {
			this.allTimeElapsed = defaultAllTimeElapsed;
		}
		
		if (this.timeOut != defaultTimeOut) {
			this.timeOut = defaultTimeOut;
		}
		
		if (this.timeElapsed != 0.0f) {
			this.timeElapsed = defaultTimeElapsed;
		}
	}

	void Update()
	{
		// Toggling every 0.07 s for 0.5 s gives about seven toggles, so the image may end hidden,
		// and the else branch restores it. The first button whose timer passes 0.5 s lowers the
		// shared flag, which ends the blink for all of them.
		if (gimmickController011Manager.blinkFlag == true) {
			if (buttonImage.color != new Color (0.5f, 0.0f, 0.0f, 0.5f)) {
				buttonImage.color = new Color(0.5f, 0.0f, 0.0f, 0.5f);
			}
			
			timeElapsed = timeElapsed + Time.deltaTime;
			
			if (timeElapsed >= timeOut) {
				buttonImage.enabled = !buttonImage.enabled;
				timeElapsed = defaultTimeElapsed;
			}
			
			allTimeElapsed = allTimeElapsed + Time.deltaTime;
			
			if (allTimeElapsed >= allTimeOut) {
				allTimeElapsed = defaultAllTimeElapsed;
				gimmickController011Manager.blinkFlag = false;
			}	
		} else {
			if (buttonImage.color != new Color (1.0f, 1.0f, 1.0f, 1.0f)) {
				buttonImage.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			}
			
			if (buttonImage.enabled == false) {
				buttonImage.enabled = true;
			}
			
			// Puts the timers back at their defaults so the next blink starts from zero.
			InitializeBlinkTime();	
		}
	}

	public void OnButtonClick()
	{
		if (gimmickController011Manager.GetClearStatus () == true) {
			return;
		}
		
		if (gimmickController011Manager != null && gimmickController011Manager.inputList != null) {
			gimmickController011Manager.inputList.Add (buttonImage.sprite.name);
			
			if (gimmickController011Manager.buttonIndex >= gimmickController011Manager.selectList.Length - 1) {
				gimmickController011Manager.buttonIndex = 0;
			} else {
				gimmickController011Manager.buttonIndex ++;
			}
			
			// CheckAvailable nulls the list. On a miss, InitializeInputList supplies a new one.
			// After a clear, the early return keeps later presses away from it.
			if (gimmickController011Manager.inputList.Count >= gimmickController011Manager.answerList.Length) {
				if (gimmickController011Manager.CheckAvailable () == true) {
					gimmickController011Manager.GameClear();
					GameManager.Instance.PlaySoundEffect("se_gimmick");

				} else {
					gimmickController011Manager.blinkFlag = true;
					gimmickController011Manager.InitializeInputList();
				}
			}
		}
	}
}
