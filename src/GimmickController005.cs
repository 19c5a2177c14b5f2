/*
 * Runs a six-column height puzzle. Tapping a block raises it by intervalPositionY, and a tap at
 * height 5 sends it back to its starting position at height 0. Taps arrive through a PointerDown
 * entry added to this object's EventTrigger; each tap sets a target and a height, and Update
 * slides every flagged block toward its target. Each block that arrives triggers a check against
 * 2, 4, 1, 5, 0, 3, which also saves the heights under SGMK005. A match clears the puzzle and,
 * about a second later, unlocks an item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 005_おもちゃの設計図のGimmickController
/// </summary>
public class GimmickController005 : MonoBehaviour {
	[SerializeField]
	private bool clear;

	/// <summary>
	/// Replaced in Start with each button's starting position; a tap at height 5 returns the block
	/// here.
	/// </summary>
	public List<Vector3> defaultPositionList;
	public List<Vector3> moveToPositionList;
	/// <summary>
	/// Per-button flag that is true while that block is moving; taps on a moving block are ignored.
	/// </summary>
	private List<bool> moveAnimationList;
	/// <summary>
	/// True while any block may still be moving; it lets Update skip the loop when nothing moves.
	/// </summary>
	private bool moveAnimation;

	public float intervalPositionY;

	float spaceTime = 1f, spaceLimitTime = 0.7f;

	public List<GameObject> buttonList = new List<GameObject>();
	public static int MAX_HEIGHT = 5;

	public float speed = 4.5f;

	private int[] inputList = {0, 0, 0, 0, 0, 0};
	private int[] answerList = {2, 4, 1, 5, 0, 3};

	private void Awake() {
		moveAnimation = false;
		moveToPositionList = new List<Vector3>();
		moveAnimationList = new List<bool>();

		// This object needs an EventTrigger component; the added PointerDown entry routes taps to
		// OnPointerDown.
		EventTrigger trigger = this.gameObject.GetComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerDown;
		entry.callback.AddListener(OnPointerDown);
		trigger.triggers.Add(entry);
	}

	void Start () {
		for (int i = 0; i < inputList.Length; i++) {
			moveAnimationList.Add(false);
		}

		// Positions are taken before the save is loaded, so saved heights are measured from the
		// scene's starting layout.
		defaultPositionList = new List<Vector3>();
		for (int i = 0; i < buttonList.Count; i++) {
			defaultPositionList.Add(new Vector3(buttonList[i].transform.position.x, buttonList[i].transform.position.y, buttonList[i].transform.position.z));
		}
		for (int i = 0; i < buttonList.Count; i++) {
			moveToPositionList.Add(new Vector3(buttonList[i].transform.position.x, buttonList[i].transform.position.y, buttonList[i].transform.position.z));
		}

		LoadStatusFromSaveData();
	}

	public bool GetClearStatus() {
		return clear;
	}

	public void GameClear() {
		spaceTime = spaceLimitTime;
		clear = true;
	}

	void Update () {
		float step = speed * Time.deltaTime;

		if (moveAnimation) {
			int movingCount = 0;
			for (int i = 0; i < moveAnimationList.Count; i++) {
				if (moveAnimationList[i] == true) {
					movingCount++;
					// MoveTowards lands exactly on the target, so the block's flag clears on the
					// frame after it arrives and the check runs once per arrival.
					if (moveToPositionList[i] != buttonList[i].transform.position) {
						buttonList[i].transform.position = Vector3.MoveTowards(buttonList[i].transform.position, moveToPositionList[i], step);
					} else {
						moveAnimationList[i] = false;

						bool isSolved = CheckAvailable();
						if (isSolved) {
							PlayerPrefs.DeleteKey("SGMK005");
							PlayerPrefs.Save();

							GameClear();
							SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
						} else {
							
						}
					}
				}
			}

			// A frame with no flagged blocks ends the animation phase.
			if (movingCount == 0) {
				moveAnimation = false;
			}
		}

		if (clear) {
			// Falls from 0.7 at 0.7 per second after GameClear, so UnlockItem fires once, about a
			// second later.
			if (spaceTime <= spaceLimitTime) {
				spaceTime -= (spaceLimitTime * Time.deltaTime);
			}

			if (spaceTime <= 0) {
				spaceTime = 1f;
				SingletonMonoBehaviour<GameManager>.Instance.UnlockItem();
			}
		}
	}

	private bool CheckAvailable() {
		bool anserwered = true;

		for (int i = 0; i < inputList.Length; i++) {
			if (inputList[i] != answerList[i]) {
				anserwered = false;
				break;
			}
		}

		PlayerPrefsX.SetIntArray("SGMK005", inputList);
		PlayerPrefs.Save();

		return anserwered;
	}

	public void OnPointerDown(BaseEventData eventData)
	{
		if (GetClearStatus()) {
			return;
		}

		var pointer = eventData as PointerEventData;
		Vector2 point = Camera.main.ScreenToWorldPoint(pointer.position);

		// なぜか予備として指定していたLayerすら取れないので、GimmickPopupのLayer指定を行う
		int layerMask = 1 << LayerMask.NameToLayer("GimmickPopup");

		Collider2D hit2D = Physics2D.OverlapPoint(point, layerMask);
		if (hit2D) {
			for (int i = 0; i < buttonList.Count; i++) {
				GameObject go = buttonList[i];
				// Matches by object name, so each button's name should be unique within the list.
				if (go.name.Equals(hit2D.transform.name) && moveAnimationList[i] == false) {
					moveAnimationList[i] = true;

					// Heights run 0..5. From 4 a tap raises the block to 5; from 5 the next tap
					// returns it to its default position and height 0.
					if (inputList[i] >= MAX_HEIGHT) {
						moveToPositionList[i] = new Vector3(defaultPositionList[i].x, defaultPositionList[i].y, defaultPositionList[i].z);
						inputList[i] = 0;
					} else {
						// Built from the current position, which equals the last target because a
						// moving block cannot be tapped.
						moveToPositionList[i] = new Vector3(buttonList[i].transform.position.x, buttonList[i].transform.position.y + intervalPositionY, buttonList[i].transform.position.z);
						inputList[i]++;
					}

					moveAnimation = true;

					break;
				}
			}
		}
	}

	public void OnEndDrag(BaseEventData eventData)
	{
		
	}

	private void LoadStatusFromSaveData() {
		int[] loadData = PlayerPrefsX.GetIntArray("SGMK005");
		if (loadData != null && loadData.Length > 0) {
			// Listだとダメだった
			inputList = loadData;
		}

		for (int i = 0; i < buttonList.Count; i++) {
			GameObject go = buttonList[i];
			if (inputList[i] != 0) {
				moveAnimationList[i] = true;
				// A saved height h raises the block h steps above its starting position in one
				// animated move.
				moveToPositionList[i] = new Vector3(buttonList[i].transform.position.x, buttonList[i].transform.position.y + intervalPositionY * (inputList[i]), buttonList[i].transform.position.z);
				moveAnimation = true;
			}
		}
	}
}
