/*
 * Keeps, for each button under this object, an index into selectList, and clears when the labels
 * those indices pick spell the six entries of answerList. The indices are saved under the
 * PlayerPrefs key SGMK007 on every check. Awake restores them and rewrites each label from
 * selectList. Once clear, Update waits about a second before GameManager unlocks an item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 007_列車の時刻表のGimmickController
/// </summary>
public class GimmickController007Manager : MonoBehaviour {
	[SerializeField]
	private bool clear;

	private List<GameObject> buttonList;
	
	/// <summary>
	/// Compared as strings against selectList entries, not as numbers.
	/// </summary>
	private static string[] answerList = {"2", "0", "1", "9", "3", "1"};
	public string[] selectList = {"0", "1", "2", "3", "4", "5", "6", "7", "8", "9"};
	/// <summary>
	/// Indices into selectList, not the shown text; with the digit list, index and digit coincide.
	/// </summary>
	public int[] inputList = new int[answerList.Length];

	float spaceTime = 1f, spaceLimitTime = 0.7f;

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
		int[] loadData = PlayerPrefsX.GetIntArray("SGMK007");
		if (loadData != null && loadData.Length > 0) {
			// Listだとダメだった
			inputList = loadData;
		}

		for (int i = 0; i < inputList.Length && i < buttonList.Count; i++) {
			Text buttonText = buttonList[i].GetComponentInChildren<Text>();
			// Each saved index picks its label from selectList.
			buttonText.text = selectList[inputList[i]];
		}
	}

	public void OnButtonReset() {
		if (GetClearStatus()) {
			return;
		}

		for (int i = 0; i < inputList.Length && i < buttonList.Count; i++) {
			Text buttonText = buttonList[i].GetComponentInChildren<Text>();
			buttonText.text = selectList[0];
			inputList[i] = 0;
		}

		PlayerPrefs.DeleteKey("SGMK007");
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
	
	/// <summary>
	/// Linear search that returns 0 when no entry matches.
	/// </summary>
	public int GetSelectListIndexFromString(string receivedString) {
		int selectListIndex = 0;
		for (int i = 0; i < selectList.Length; i++) {
			if (receivedString.Equals(selectList[i])) {
				selectListIndex = i;
				break;
			}
		}

		return selectListIndex;
	}

	public bool CheckAvailable() {
		bool anserwered = true;

		for (int i = 0; i < inputList.Length && i < answerList.Length; i++) {
			// The index is turned into its label before comparing, so editing selectList changes
			// which inputs match.
			if (!selectList[inputList[i]].Equals(answerList[i])) {
				anserwered = false;
				break;
			}
		}

        PlayerPrefsX.SetIntArray("SGMK007", inputList);
		PlayerPrefs.Save();

		return anserwered;
	}
}
