/*
 * Runs a three-hand dial puzzle. A drag picks one hand by the name of the 2D collider under the
 * pointer, and each drag event turns the pointer's direction around that hand into RotationAngle.
 * Update applies that angle every frame while a hand is held. Ending the drag snaps the hand to
 * the nearest 45-degree step, reads all three hands back as dial numbers 1 to 8, and clears the
 * puzzle when they read 7, 1 and 5. After clearing, Update waits about one second and then asks
 * GameManager to unlock an item.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 003_ヘリコプターのGimmickController
/// </summary>
public class GimmickController003 : MonoBehaviour {
	/// <summary>
	/// Set by GameClear; once true, new drags are ignored and the unlock countdown in Update runs.
	/// </summary>
	[SerializeField]
	private bool clear;

	public GameObject first, second, third;

	/// <summary>
	/// The hand being dragged; it is null between drags, which keeps Update and AdjustClockFraction
	/// away from every hand.
	/// </summary>
	GameObject selectedHand;
	
	float firstNumber, secondNumber, thirdNumber;
	float selectedfirstNumber, selectedsecondNumber, selectedthirdNumber;
	float answerfirstNumber = 7f, answersecondNumber = 1f, answerthirdNumber = 5f;

	Vector2 SpinnerScreenPoint = Vector2.zero;
	Vector2 GesturePoint = Vector2.zero;
	float RotationAngle = 0f;
	float firstLastAngle;
	float secondLastAngle;
	float thirdLastAngle;
	/// <summary>
	/// Degrees per dial step; 45 gives eight steps around the face.
	/// </summary>
	float firstMoveDegree = 45f, secondMoveDegree = 45f, thirdMoveDegree = 45f;

	/// <summary>
	/// spaceTime starts above spaceLimitTime, so the countdown in Update stays idle until GameClear
	/// lowers it to 0.7.
	/// </summary>
	float spaceTime = 1f, spaceLimitTime = 0.7f;

	void Start () {
		InitializeHands();
	}

	public bool GetClearStatus() {
		return clear;
	}

	public void GameClear() {
		spaceTime = spaceLimitTime;
		clear = true;
	}

	private void InitializeHands () {
		// Dial number n becomes a clockwise turn of n/8 of a circle, so 2 gives -90 degrees.
		first.transform.eulerAngles = new Vector3(0, 0, firstNumber / 8 * -360);
		second.transform.eulerAngles = new Vector3(0, 0, secondNumber / 8 * -360);
		third.transform.eulerAngles = new Vector3(0, 0, thirdNumber / 8 * -360);
		// Reading eulerAngles back gives 0..360, so -90 is stored as 270.
		firstLastAngle = first.transform.eulerAngles.z;
		secondLastAngle = second.transform.eulerAngles.z;
		thirdLastAngle = third.transform.eulerAngles.z;
	}

	public void OnBeginDrag(BaseEventData eventData)
	{
		Debug.Log("OnBeginDrag");

		if (GetClearStatus()) {
			return;
		}

		var pointer = eventData as PointerEventData;
		// The Vector3 from ScreenToWorldPoint is cut to x and y for the 2D overlap test.
		Vector2 point = Camera.main.ScreenToWorldPoint(pointer.position);

		// なぜか予備として指定していたLayerすら取れないので、GimmickPopupのLayer指定を行う
		int layerMask = 1 << LayerMask.NameToLayer("GimmickPopup");

		Collider2D hit2D = Physics2D.OverlapPoint(point, layerMask);
		if (hit2D) {
			Debug.Log("<color=red>hit2D.transform.name => </color>" + hit2D.transform.name);

			// Any other collider name leaves selectedHand as it was.
			switch (hit2D.transform.name)
			{
				case "firstImage":
					selectedHand = first;
					break;
				case "secondImage":
					selectedHand = second;
					break;
				case "thirdImage":
					selectedHand = third;
					break;
				default:
					break;
			}
		}
	}

	public void OnDrag(BaseEventData eventData)
	{
		Debug.Log("OnDrag");

		RotateHands(eventData);
	}

	public void OnEndDrag(BaseEventData eventData)
	{
		if (GetClearStatus()) {
			return;
		}

		// Must run before the conversion below, because it snaps the held hand and refreshes the
		// three stored angles.
		AdjustClockFraction();

		// Turns the stored 0..360 angle into the nearest dial position, so an angle read back a hair
		// off its step still counts: 270 gives 90/45 = 2, and 0 gives 360/45 = 8, not 0.
		selectedfirstNumber = Mathf.Round((360 - firstLastAngle) / firstMoveDegree);
		selectedsecondNumber = Mathf.Round((360 - secondLastAngle) / secondMoveDegree);
		selectedthirdNumber = Mathf.Round((360 - thirdLastAngle) / thirdMoveDegree);

		CheckAndSetupAnswer();
	}
	
	private void CheckAndSetupAnswer () {
		if (selectedfirstNumber == answerfirstNumber && selectedsecondNumber == answersecondNumber && selectedthirdNumber == answerthirdNumber) {
			GameClear();
			SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
		}
	}

    private void RotateHands(BaseEventData eventData)
	{
		if (selectedHand != null) {
			var pointer = eventData as PointerEventData;

			SpinnerScreenPoint = Camera.main.WorldToScreenPoint (selectedHand.transform.position); // 現在の時計針位置を取得
			GesturePoint.x = pointer.position.x; // タップした場所を取得
			GesturePoint.y = pointer.position.y;
			SpinnerScreenPoint = GesturePoint - SpinnerScreenPoint; // 時計針位置からタップ位置を計算
			// Atan2 measures from the +x axis, and subtracting 90 makes straight up read 0. A
			// pointer to the right of the hand gives -90, a clockwise quarter turn. The result
			// lies in -270..90.
			RotationAngle = Mathf.Atan2 (SpinnerScreenPoint.y, SpinnerScreenPoint.x) * Mathf.Rad2Deg - 90; // arctan2 の計算で、時計針が回転する角度を取る
		}
	}

	void Update ()
	{
		if (selectedHand != null) {
			// Applied here each frame so the hand follows the latest angle from RotateHands.
			selectedHand.transform.rotation = Quaternion.AngleAxis(RotationAngle, Vector3.forward);
		}

		if (clear) {
			// GameClear sets spaceTime to 0.7 and it falls by 0.7 per second, so it reaches 0
			// after about one second. Resetting it to 1 puts it above the limit, so UnlockItem
			// fires once.
			if (spaceTime <= spaceLimitTime) {
				spaceTime -= (spaceLimitTime * Time.deltaTime);
			}

			if (spaceTime <= 0) {
				spaceTime = 1f;
				SingletonMonoBehaviour<GameManager>.Instance.UnlockItem();
			}
		}
	}

	void AdjustClockFraction () {
		float eulerZ = 0;
		float moveDegree = 0;

		if (selectedHand != null) {
			if (selectedHand == first) {
				// C# % keeps the dividend's sign, so -70 % 45 is -25.
				eulerZ = RotationAngle % firstMoveDegree;
				moveDegree = firstMoveDegree;
			} else if (selectedHand == second) {
				eulerZ = RotationAngle % secondMoveDegree;
				moveDegree = secondMoveDegree;
			} else if (selectedHand == third) {
				eulerZ = RotationAngle % thirdMoveDegree;
				moveDegree = thirdMoveDegree;
			}
			
			if (eulerZ != 0) {
				float keepEulerZ = Mathf.Abs(eulerZ);

				// Within half a step the angle moves toward zero, otherwise away from it. 100 has
				// remainder 10 and becomes 90. -70 has remainder 25, past 22.5, so it moves 20
				// further to -90.
				if (keepEulerZ > 0f && keepEulerZ <= (moveDegree / 2)) {
					if (RotationAngle > 0f) {
						RotationAngle -= keepEulerZ;
					} else {
						RotationAngle += keepEulerZ;
					}
				} else {
					if (RotationAngle > 0f) {
						keepEulerZ = moveDegree - keepEulerZ;
						RotationAngle += keepEulerZ;
					} else {
						keepEulerZ = moveDegree - keepEulerZ;
						RotationAngle -= keepEulerZ;
					}
				}
			}

			selectedHand.transform.rotation = Quaternion.AngleAxis(RotationAngle, Vector3.forward);
			
			if (selectedHand == first) {
				firstLastAngle = RotationAngle;
			} else if (selectedHand == second) {
				secondLastAngle = RotationAngle;
			} else if (selectedHand == third) {
				thirdLastAngle = RotationAngle;
			}

			// These reads replace the stored angles with 0..360 values, as OnEndDrag expects: -90
			// becomes 270, which gives dial number 2.
			firstLastAngle = first.transform.eulerAngles.z;
			secondLastAngle = second.transform.eulerAngles.z;
			thirdLastAngle = third.transform.eulerAngles.z;

			// Dropping the selection stops Update from turning the hand.
			selectedHand = null;
		}
	}
}
