/*
 * Turns a rotary combination dial with pointer drags. The dial follows the change in touch angle
 * around its screen centre, snapped to 36-degree steps that read as numbers 0 to 9. Each change of
 * direction opens a new run, so selectDialList and selectForwardList hold one end number and one
 * direction per run, and they are judged after every step. Ten steps in one run, or more than
 * three runs, reset the dial. A matching set clears the puzzle, and Update then unlocks an item
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GimmickController013 : MonoBehaviour
{
	private bool clear;

	public GameObject dial;
	public GameObject dialTap;
	public GameObject dialDescription;

	//Dial data
	private GameObject selectedHand = null;
	private static int dialCount = 10;
	private static int previousDialNumber = 10;
	/// <summary>
	/// Steps in the current run. The count restarts at 1 with each new run.
	/// </summary>
	public int currentDialMoveCount = 0;
	public bool startCheck;
	private bool correctForward = false;

	//Dial quality
	private static float defaultDialNumber = 0.0f;
	private static float dialMoveDegree = 36.0f;
	private Vector2 SpinnerScreenPoint; // used to setup the spinner
	private Vector2 GesturePoint;
	private float RotationAngle;
	private float dialLastAngle;
	private float originalRotateAngle;
	private float originalTouchAngle;
	public float previousAngle;
	public float previousNumber;
	
	private float spaceTime = 1f;
	private float spaceLimitTime = 0.7f;
	
	//Answers
	private bool[] answerForwardList = {false, true, false};
	/// <summary>
	/// The solution as runs: right ending on 4, left ending on 6, right ending on 1. In the
	/// direction lists, true means left, the number falling.
	/// </summary>
	private int[] answerDialList = {4, 6, 1};
	
	public List<int> selectDialList = new List<int>();
	public List<bool> selectForwardList = new List<bool>();
	
	void Awake()
	{
		displayDefaultImage ();
	}

	private void displayDefaultImage()
	{
		if (dialTap != null && dialTap.activeInHierarchy == true) {
			dialTap.SetActive(false);
		}
		
		if (dialDescription != null && dialDescription.activeInHierarchy == false) {
			dialDescription.SetActive(true);
		}
	}

	void Start()
	{
		ResetDial();
	}

	public bool GetClearStatus()
	{
		return clear;
	}

	public void GameClear()
	{
		spaceTime = spaceLimitTime;
		clear = true;
	}
	
	private void ResetDial()
	{
		dial.transform.eulerAngles = new Vector3(0.0f, 0.0f, defaultDialNumber / dialCount * -360.0f);
		dial.transform.rotation = Quaternion.AngleAxis(0.0f, Vector3.forward);
		dialTap.transform.rotation = dial.transform.rotation;

		RotationAngle = 0.0f;
		dialLastAngle = 0.0f;
		currentDialMoveCount = 0;
		
		selectDialList.Clear ();
		selectForwardList.Clear ();

		dialLastAngle = 0.0f;
		originalRotateAngle = 0.0f;
		originalTouchAngle = 0.0f;
		previousAngle = 0.0f;
		previousNumber = 0.0f;
		startCheck = false;
		// Clearing selectedHand stops Update from turning the dial and makes the rest of the
		// current drag do nothing until the next pointer down.
		selectedHand = null;

		displayDefaultImage ();
	}

	public void OnPointerDown(BaseEventData eventData)
	{
		if (dialTap != null && dialTap.activeInHierarchy == false) {
			dialTap.SetActive(true);
		}
		
		if (dialDescription != null && dialDescription.activeInHierarchy == true) {
			dialDescription.SetActive(false);
		}

		// The overlay switches before this check, so after a clear a tap still shows it but starts
		// no drag.
		if (GetClearStatus() == true) {
			return;
		}
		
		PointerEventData point = eventData as PointerEventData;



		selectedHand = dial;
		
		SpinnerScreenPoint = Camera.main.WorldToScreenPoint(selectedHand.transform.position);
		
		GesturePoint.x = point.position.x;
		GesturePoint.y = point.position.y;
		
		SpinnerScreenPoint = GesturePoint - SpinnerScreenPoint;
		
		// Atan2 measures counterclockwise from the +x axis, and subtracting 90 makes straight up
		// 0. A touch directly above the centre gives 90 - 90 = 0.
		float touchAngle = (Mathf.Atan2(SpinnerScreenPoint.y, SpinnerScreenPoint.x) * Mathf.Rad2Deg) - 90;
		
		originalTouchAngle = touchAngle;
		// Keeping both lets RotateHands add only the change since this touch, so the dial keeps
		// its angle instead of jumping under the finger.
		originalRotateAngle = RotationAngle;

		float dialNumber = Mathf.Floor((360 - dialLastAngle) / dialMoveDegree);
		
		Debug.Log ("CCCCC:" + dialNumber);
	}

	public void OnBeginDrag(BaseEventData eventData)
	{

	}
	
	public void OnDrag(BaseEventData eventData)
	{	
		RotateHands(eventData);
	}
	
	public void OnEndDrag(BaseEventData eventData)
	{
		if (GetClearStatus() == true) {
			return;
		}

		AdjustClockFraction();

		if (dialTap != null && dialTap.activeInHierarchy == true) {
			dialTap.SetActive(false);
		}
	}

	public void OnPointerUp(BaseEventData eventData)
	{
		if (dialTap != null && dialTap.activeInHierarchy == true) {
			dialTap.SetActive(false);
		}
	}
	
	private bool CheckAndSetupAnswer()
	{
		// Ten steps in one direction is a full turn and fails the attempt.
		if (currentDialMoveCount >= dialCount) {
			GameManager.Instance.PlaySoundEffect("se_emitcan");

			ResetDial();
			return false;
		}
		
		// Judged only when exactly three runs exist. Directions are compared for the first two.
		// The third must be the opposite of the second, because a new run is appended only on a
		// turn.
		if (selectDialList.Count == answerDialList.Length && 
		    selectDialList.Count == selectForwardList.Count) {
			
			bool allMatch = true;
			bool solved = false;
			
			for (int indexInt = 0; indexInt < selectDialList.Count && indexInt < selectForwardList.Count; indexInt++) {
				
				// Example: from 0, right to 4 (four steps), left through 0 and 9 to 6 (eight
				// steps), then right to 1 (five steps) solves it on the step that reaches 1.
				if (indexInt == selectDialList.Count - 1) {
					if (selectDialList[indexInt] == answerDialList[indexInt]) {
						if (selectDialList[indexInt] == answerDialList[indexInt]) {
							for (int j = 0; j < answerDialList.Length; j++) {
								if (selectDialList[j] != answerDialList[j]) {
									allMatch = false;
									break;
								}
							}
							
							if (allMatch == true) {
								solved = true;
							}
							
							break;
						}
					} else {
						allMatch = false;
						break;
					}
				} else {
					if (selectForwardList[indexInt] == answerForwardList[indexInt]) {
						
					} else {
						allMatch = false;
						break;
					}
				}
			}
			
			if (allMatch == true && solved == true) {
				GameClear();
				GameManager.Instance.PlaySoundEffect("se_gimmick");
			}
		} else if (selectDialList.Count > answerDialList.Length) {
			GameManager.Instance.PlaySoundEffect("se_emitcan");

			ResetDial();
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Maps a change to a direction. Moving down counts as left, and 0 to 9 wraps to the left. A
	/// jump of several steps counts as left when the shorter way round goes down, else as right.
	/// </summary>
	private bool checkLeft(float rCurrent, float rPrevious)
	{
		bool isLeft = false;
		
		if (rCurrent == rPrevious - 1) {
			isLeft = true;
		} else if (rCurrent == rPrevious + 1) {
			isLeft = false;
		}else if (rPrevious == 0 && rCurrent == dialCount - 1) {
			isLeft = true;
		}else if (rPrevious == 0 && rCurrent == dialCount + 1) {
			isLeft = false;
		}else if ((rPrevious - rCurrent + dialCount) % dialCount < dialCount / 2) {
			isLeft = true;
		}
		
		return isLeft;
	}
	
	private void RotateHands(BaseEventData eventData)
	{
		if (selectedHand != null) {
			
			PointerEventData point = eventData as PointerEventData;
			
			SpinnerScreenPoint = Camera.main.WorldToScreenPoint(selectedHand.transform.position);
			
			GesturePoint.x = point.position.x;
			GesturePoint.y = point.position.y; 
			
			SpinnerScreenPoint = GesturePoint - SpinnerScreenPoint;
			
			float adjustRotateAngle = 0.0f;
			float adjustDivide = 0.0f;
			
			float touchAngle = (Mathf.Atan2(SpinnerScreenPoint.y, SpinnerScreenPoint.x) * Mathf.Rad2Deg) - 90;
			
			RotationAngle = originalRotateAngle + touchAngle - originalTouchAngle;

			if (selectedHand != null && dialTap != null) {

				// Snaps to the nearest multiple of 36 degrees. C# % keeps the angle's sign, so the
				// remainder's size decides. 50 leaves 14, at most 18, giving 36. 60 leaves 24,
				// giving 60 + 12 = 72. -50 leaves -14, giving -36.
				adjustRotateAngle = RotationAngle % dialMoveDegree;
				
				adjustDivide = dialMoveDegree;
				
				if (adjustRotateAngle != 0) {
					float absRotateAngle = Mathf.Abs(adjustRotateAngle);
					
					if (absRotateAngle > 0 && absRotateAngle <= adjustDivide / 2) {
						if (RotationAngle > 0) {
							RotationAngle -= absRotateAngle;
						} else {
							RotationAngle += absRotateAngle;
						}
					} else {
						if (RotationAngle > 0) {
							absRotateAngle = (adjustDivide - absRotateAngle);
							RotationAngle += absRotateAngle;
						} else {
							absRotateAngle = (adjustDivide - absRotateAngle);
							RotationAngle -= absRotateAngle;
						}
					}
				}

				if (previousAngle != RotationAngle) {

					previousAngle = RotationAngle;

					// A rising angle lowers the number. 0 gives floor(360 / 36) = 10, folded to 0.
					// 36 gives 9. -36 gives floor(396 / 36) = 11, folded to 1.
					float dialNumber = Mathf.Floor((360 - RotationAngle) / dialMoveDegree);
					
					// Folds the result back into 0 to 9 after several full turns either way.
					while (dialNumber >= dialCount) {
						dialNumber = dialNumber - dialCount;
					}
					while (dialNumber < 0) {
						dialNumber = dialNumber + dialCount;
					}

					if (dialNumber != previousNumber) {

						GameManager.Instance.PlaySoundEffect("se_switch1");

						// The first step after a reset opens the first run, with its direction
						// measured from previousNumber, which is 0 at that point.
						if (startCheck == false) {

							startCheck = true;
							currentDialMoveCount++;

							selectDialList.Add((int)dialNumber);
							selectForwardList.Add(checkLeft(dialNumber, previousNumber));
						} else {
						
							bool movedLeft = checkLeft(dialNumber, previousNumber);

							// If the direction matches the last run, its end number is overwritten
							// and another step is counted. On a turn, a run with the new direction
							// is appended and the count restarts at 1, so directions in the lists
							// always alternate.
							if (movedLeft) {
								if (selectForwardList[selectForwardList.Count - 1]) {
									
									selectDialList[selectDialList.Count - 1] = (int)dialNumber;
									currentDialMoveCount++;
								} else {
									
									selectDialList.Add((int)dialNumber);
									currentDialMoveCount = 1;
									selectForwardList.Add(true);
								}
							} else {
								if (selectForwardList[selectForwardList.Count - 1]) {

									selectDialList.Add((int)dialNumber);
									currentDialMoveCount = 1;
									selectForwardList.Add(false);
								} else {

									selectDialList[selectDialList.Count - 1] = (int)dialNumber;
									currentDialMoveCount++;
								}
							}
						}
						
						// After a reset this returns false, and previousNumber keeps the 0 that
						// ResetDial set, which matches the dial's new position.
						if (CheckAndSetupAnswer() == true) {
							previousNumber = dialNumber;
						}
					}
				}
			}
		}
	}

	void Update()
	{
		// While a drag holds selectedHand, applies the snapped angle every frame and keeps the tap
		// overlay turned with the dial.
		if (selectedHand != null && dialTap != null) {
			selectedHand.transform.rotation = Quaternion.AngleAxis(RotationAngle, Vector3.forward);
			
			dialTap.transform.rotation = selectedHand.transform.rotation;
		}
		
		if (clear == true) {
			if (spaceTime <= spaceLimitTime) {
				spaceTime -= spaceLimitTime * Time.deltaTime;
			}
			
			if (spaceTime <= 0.0f) {
				spaceTime = 1f;
				GameManager.Instance.UnlockItem();
			}
		}
	}

	//Snap to the nearest dial step
	private void AdjustClockFraction()
	{
		float adjustRotateAngle = 0.0f;
		float adjustDivide = 0.0f;

		if (selectedHand != null && dialTap != null) {

			adjustRotateAngle = RotationAngle % dialMoveDegree;

			adjustDivide = dialMoveDegree;

			if (adjustRotateAngle != 0) {
				float absRotateAngle = Mathf.Abs(adjustRotateAngle);

				if (absRotateAngle > 0 && absRotateAngle <= adjustDivide / 2) {
					if (RotationAngle > 0) {
						RotationAngle -= absRotateAngle;
					} else {
						RotationAngle += absRotateAngle;
					}
				} else {
					if (RotationAngle > 0) {
						absRotateAngle = (adjustDivide - absRotateAngle);
						RotationAngle += absRotateAngle;
					} else {
						absRotateAngle = (adjustDivide - absRotateAngle);
						RotationAngle -= absRotateAngle;
					}
				}
			}

			selectedHand.transform.rotation = Quaternion.AngleAxis(RotationAngle, Vector3.forward);
			
			dialTap.transform.rotation = selectedHand.transform.rotation;
			
			dialLastAngle = RotationAngle;
			
			// Keeps the dial's final z angle as the engine reports it, in 0 to 360. OnPointerDown
			// reads this value.
			dialLastAngle = dial.transform.eulerAngles.z;
			
			// RotationAngle stays as it is, so the next drag continues from this angle.
			selectedHand = null;
		}
	}
}
