/*
 * Keeps the shared state of the sequence puzzle: the expected order of sprite names, the presses
 * so far, the blink flag the buttons watch, and the clear flag. Its timer in Update unlocks an
 * item once, about a second after GameClear.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GimmickController011Manager : MonoBehaviour
{
	private bool clear;

	public int buttonIndex;

	public string[] selectList = {"gimmick011_bt_left", "gimmick011_bt_right"};

	public string[] answerList = {"gimmick011_bt_right", 
		"gimmick011_bt_left", "gimmick011_bt_left", "gimmick011_bt_right",
		"gimmick011_bt_right", "gimmick011_bt_right", "gimmick011_bt_left"};

	public List<string> inputList;

	public bool blinkFlag;

	private float spaceTime = 1f;
	private float spaceLimitTime = 0.7f;

	void Awake()
	{
		buttonIndex = 0;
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
		buttonIndex = 0;

		if (inputList != null) {
			inputList.Clear();
			inputList = null;
		}

		inputList = new List<string> ();
	}

	void Start()
	{
		InitializeInputList();
	}

	public bool CheckAvailable()
	{
		bool isCorrect = true;

		// Compares entry by entry up to the shorter list, then drops the list whatever the result.
		// InitializeInputList has to run before presses are recorded again.
		for (int indexInt = 0; indexInt < inputList.Count && indexInt < answerList.Length; indexInt++) {
			if (!inputList[indexInt].Equals(answerList[indexInt])) {
				isCorrect = false;
				break;
			}
		}

		inputList.Clear();
		inputList = null;

		return isCorrect;
	}
}
