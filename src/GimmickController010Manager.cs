/*
 * Holds a six-slot letter lock. The direct children are the buttons in hierarchy order, and
 * inputList stores a selectList index for each slot. Awake builds the button list first, because
 * the saved-data load writes labels through it. Every check stores the indices, while reset and a
 * solved check delete them. After GameClear, Update grants the unlock once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GimmickController010Manager : MonoBehaviour
{
	private bool clear;

	public string[] selectList = {"L", "M", "O", "P", "S", "T", "U", "W", "Y", "Z"};

	/// <summary>
	/// The static answerList exists before this runs, so the array begins as six zeros, which show
	/// as the first letter.
	/// </summary>
	public int[] inputList = new int[answerList.Length];
	
	private List<GameObject> buttonList;
	
	private float spaceTime = 1f;
	private float spaceLimitTime = 0.7f;
	
	static private string[] answerList = {"O", "U", "T", "P", "U", "T"};
	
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
			// Starting from 0.7 and losing 0.7 per second, spaceTime hits 0 after about a second.
			// Setting it to 1, above the 0.7 limit, halts the countdown, so UnlockItem is called
			// once.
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
		int[] dataInt = PlayerPrefsX.GetIntArray("SGMK010");
		
		// Saved data may differ in length from the default, so the loop below runs only to the
		// shorter of inputList and the button list.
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
		
		PlayerPrefs.DeleteKey("SGMK010");
		PlayerPrefs.Save();
	}
	
	public int GetButtonIndexFromGameObject(Transform receivedTransform)
	{
		// Gives slot 0 when the transform is not one of the direct children.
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
			// Text is compared, not indices: answer "O" needs index 2, where selectList holds "O".
			// Only positions present in both arrays are checked.
			if (!selectList[inputList[indexInt]].Equals(answerList[indexInt])) {
				isCorrect = false;
				break;
			}
		}

		//Save game data
		PlayerPrefsX.SetIntArray("SGMK010", inputList);
		PlayerPrefs.Save();

		return isCorrect;
	}
}
