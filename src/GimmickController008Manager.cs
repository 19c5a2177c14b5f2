/*
 * Holds the four-digit answer 4, 1, 3, 2 for the buttons under this object and keeps the entered
 * digits in inputList. The digits are saved under the PlayerPrefs key SGMK008 on every check and
 * restored into the labels in Awake. Buttons write inputList and call CheckAvailable. Once clear,
 * Update waits about a second and unlocks an item through GameManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 008_ボディービルダーのベルトのGimmickController
/// </summary>
public class GimmickController008Manager : MonoBehaviour {
	[SerializeField]
	private bool clear;

	/// <summary>
	/// Children in hierarchy order; a child's position here is its slot in inputList and
	/// answerList.
	/// </summary>
	private List<GameObject> buttonList;

	float spaceTime = 1f, spaceLimitTime = 0.7f;
	
	private static int[] answerList = {4, 1, 3, 2};
	public int[] inputList = new int[answerList.Length];

	/// <summary>
	/// Buttons must be listed before loading, because loading writes each button's label.
	/// </summary>
	private void Awake() {
		InitializeInputList();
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

	public void InitializeInputList() {
		buttonList = new List<GameObject>();
		foreach (Transform child in this.transform) {
			buttonList.Add(child.gameObject);
		}
	}

	private void LoadStatusFromSaveData() {
		int[] loadData = PlayerPrefsX.GetIntArray("SGMK008");
		// A missing or empty save keeps the zeroed inputList.
		if (loadData != null && loadData.Length > 0) {
			// Listだとダメだった
			inputList = loadData;
		}

		for (int i = 0; i < inputList.Length && i < buttonList.Count; i++) {
			Text buttonText = buttonList[i].GetComponentInChildren<Text>();
			buttonText.text = inputList[i].ToString();
		}
	}

	public void OnButtonReset() {
		if (GetClearStatus()) {
			return;
		}

		// Labels and stored digits are zeroed together so they stay in step, and then the save is
		// dropped.
		for (int i = 0; i < inputList.Length && i < buttonList.Count; i++) {
			Text buttonText = buttonList[i].GetComponentInChildren<Text>();
			buttonText.text = "0";
			inputList[i] = 0;
		}

		PlayerPrefs.DeleteKey("SGMK008");
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Returns 0 when the transform is not one of the listed children.
	/// </summary>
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

		// Stops at the first mismatch; the input is saved whether it matches or not.
		for (int i = 0; i < inputList.Length && i < answerList.Length; i++) {
			if (inputList[i] != answerList[i]) {
				anserwered = false;
				break;
			}
		}

		PlayerPrefsX.SetIntArray("SGMK008", inputList);
		PlayerPrefs.Save();
		return anserwered;
	}
}
