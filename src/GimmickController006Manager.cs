/*
 * Holds a 16-button on/off answer for the buttons under this object and keeps their states in
 * inputList, saved as a bool array under the PlayerPrefs key SGMK006. Buttons are listed in Awake,
 * and the save is restored in Start, which switches saved buttons to the on sprite from
 * spriteAtlasGimmick. Buttons update inputList and call CheckAvailable. Once clear, Update waits
 * about a second before GameManager unlocks an item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// 006_あたとふときのGimmickController
/// </summary>
public class GimmickController006Manager : MonoBehaviour {
	[SerializeField]
	private bool clear;

	/// <summary>
	/// Children in hierarchy order; index i pairs with inputList[i] and answerList[i].
	/// </summary>
	private List<GameObject> buttonList;

	[SerializeField]
	public SpriteAtlas spriteAtlasGimmick;
	
	private static bool[] answerList = {false, true , true , false,
										true , false, true , false,
										true , true , false, true ,
										false, false, true , false};

	float spaceTime = 1f, spaceLimitTime = 0.7f;

	/// <summary>
	/// Sprite names in spriteAtlasGimmick; the buttons also compare their sprite names against
	/// these strings to read their state.
	/// </summary>
	public string buttonOffFileName = "gimmick006_bt_off";
	public string buttonOnFileName = "gimmick006_bt_on";
	public bool[] inputList = new bool[answerList.Length];

	private void Awake() {
		InitializeInputList();
	}

	// Restored in Start, after the buttons' Awake, which renames every button's sprite "off".
	private void Start() { LoadStatusFromSaveData(); }

	public bool GetClearStatus() {
		return clear;
	}

	public void GameClear() {
		spaceTime = spaceLimitTime;
		clear = true;
	}

	void Update () {
		if (clear) {
			if (spaceTime <= spaceLimitTime) {
				// Falls from 0.7 at 0.7 per second after GameClear, so UnlockItem fires once,
				// about a second later.
				spaceTime -= (spaceLimitTime * Time.deltaTime);
			}

			if (spaceTime <= 0) {
				spaceTime = 1f;
				SingletonMonoBehaviour<GameManager>.Instance.UnlockItem();
			}
		}
	}

	public void InitializeInputList() {
		buttonList = new List<GameObject>();
		foreach (Transform child in this.transform) {
			buttonList.Add(child.gameObject);
		}
	}

	private void LoadStatusFromSaveData() {
		bool[] loadData = PlayerPrefsX.GetBoolArray("SGMK006");
		// A missing or empty save keeps every button off.
		if (loadData != null && loadData.Length > 0) {
			// Listだとダメだった
			inputList = loadData;
		}

		for (int i = 0; i < inputList.Length && i < buttonList.Count; i++) {
			// Only buttons that are on get a new sprite; off buttons keep the off name their own
			// Awake gave them.
			if (inputList[i] == true) {
				Image buttonImage = buttonList[i].GetComponent<Image>();
				buttonImage.sprite = spriteAtlasGimmick.GetSprite(buttonOnFileName);;
				buttonImage.sprite.name = buttonOnFileName;
			}
		}
	}

	public void OnButtonReset() {
		if (GetClearStatus()) {
			return;
		}

		// Sprite, sprite name and stored state are reset together so they stay in step, and then
		// the save is dropped.
		for (int i = 0; i < buttonList.Count; i++) {
			Image buttonImage = buttonList[i].GetComponent<Image>();
			buttonImage.sprite = spriteAtlasGimmick.GetSprite(buttonOffFileName);;
			buttonImage.sprite.name = buttonOffFileName;
			inputList[i] = false;
		}

		PlayerPrefs.DeleteKey("SGMK006");
		PlayerPrefs.Save();
	}

	public int GetButtonIndexFromGameObject(Transform receivedTransform) {
		int buttonIndex = 0;
		for (int i = 0; i < buttonList.Count; i++) {
			if (receivedTransform.gameObject == buttonList[i]) {
				buttonIndex = i;
				break;
			}
		}

		return buttonIndex;
	}

	public bool CheckAvailable() {
		bool anserwered = true;

		// The whole grid must match; the states are saved on every check, whether they match or
		// not.
		for (int i = 0; i < inputList.Length && i < answerList.Length; i++) {
			if (inputList[i] != answerList[i]) {
				anserwered = false;
				break;
			}
		}

		PlayerPrefsX.SetBoolArray("SGMK006", inputList);
		PlayerPrefs.Save();

		return anserwered;
	}
}
