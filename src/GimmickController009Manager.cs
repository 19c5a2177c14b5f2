/*
 * Keeps a six-slot combination. Each direct child is a button, inputList holds one selectList
 * index per slot, and a slot is right when its index names the answer's text. Awake fills the
 * button list before it loads saved indices, because loading writes the labels through that list.
 * Each check saves the indices, and a reset or a solved check removes them. After GameClear,
 * Update unlocks an item once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GimmickController009Manager : MonoBehaviour
{
	private bool clear;

	public string[] selectList = {"0", "1", "2", "3", "4", "5", "6", "7", "8", "9"};

	/// <summary>
	/// answerList is static and is set before this instance initializer runs, so the array starts
	/// as six zeros, one per answer slot.
	/// </summary>
	public int[] inputList = new int[answerList.Length];

	private List<GameObject> buttonList;

	private float spaceTime = 1f;
	private float spaceLimitTime = 0.7f;

	static private string[] answerList = {"5", "2", "3", "9", "7", "4"};

	void Awake()
	{
		InitializeInputList();

		LoadStatusFromSaveData();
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

	void Update()
	{
		if (clear == true) {
			// GameClear sets spaceTime to 0.7. It falls by 0.7 per second and reaches 0 after
			// about one second. The reset to 1 lies above 0.7, so the countdown stops and
			// UnlockItem runs once.
			if (spaceTime <= spaceLimitTime) {
				spaceTime -= spaceLimitTime * Time.deltaTime;
			}
			
			if (spaceTime <= 0.0f) {
				spaceTime = 1f;
				GameManager.Instance.UnlockItem();
			}
		}
	}

	public void InitializeInputList()
	{
		buttonList = new List<GameObject> ();

		foreach (Transform child in transform) {
			buttonList.Add(child.gameObject);
		}
	}

	private void LoadStatusFromSaveData()
	{
		//Get game data
		int[] dataInt = PlayerPrefsX.GetIntArray("SGMK009");

		// A stored array replaces the zeros and may have another length, so this loop and the
		// others stop at the shorter of inputList and the buttons.
		if (dataInt != null && dataInt.Length > 0) {
			//List was saved
			inputList = dataInt;
		}

		for (int indexInt = 0; indexInt < inputList.Length && indexInt < buttonList.Count; indexInt++) {
			Text text = buttonList[indexInt].GetComponentInChildren<Text>();
			text.text = selectList[inputList[indexInt]];
		}
	}

	public void OnButtonReset()
	{
		if (GetClearStatus() == true) {
			return;
		}

		for (int indexInt = 0; indexInt < inputList.Length && indexInt < buttonList.Count; indexInt++) {
			Text text = buttonList[indexInt].GetComponentInChildren<Text>();
			text.text = selectList[0];
			inputList[indexInt] = 0;
		}

		PlayerPrefs.DeleteKey("SGMK009");
		PlayerPrefs.Save();
	}

	public int GetButtonIndexFromGameObject(Transform receivedTransform)
	{
		int buttonIndex = 0;

		for (int indexInt = 0; indexInt < buttonList.Count; indexInt++) {
			if (receivedTransform.gameObject == buttonList[indexInt]) {
				buttonIndex = indexInt;
				break;
			}	
		}
		
		return buttonIndex;
	}

	public int GetSelectListIndexFromString(string receivedString)
	{
		int selectListIndex = 0;
		
		for (int indexInt = 0; indexInt < selectList.Length; indexInt++) {
			if (receivedString.Equals(selectList[indexInt])) {
				selectListIndex = indexInt;
				break;
			}	          
		}
		
		return selectListIndex;
	}

	public bool CheckAvailable()
	{
		bool isCorrect = true;

		for (int indexInt = 0; indexInt < inputList.Length && indexInt < answerList.Length; indexInt++) {
			// Here each index equals its text, so answer "5" needs index 5 in its slot.
			if (!selectList[inputList[indexInt]].Equals(answerList[indexInt])) {
				isCorrect = false;
				break;
			}
		}

		//Save game data
		PlayerPrefsX.SetIntArray("SGMK009", inputList);
		PlayerPrefs.Save();

		return isCorrect;
	}
}
