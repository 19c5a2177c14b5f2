using System.Collections.Generic;
using UnityEngine;
using SaveGameFree;

/// <summary>
/// Static table of hints loaded from the Text/hints resource.
/// </summary>
public static class HintItems {

	// Hint list.
	public static List<HintItem> hintItems;
	// Read dataset.
	static string[] itemsDataArray;

	// Document for hints setting
	/*
	■Summary
	Text/hints からデータを読み込んで、クラスのパラメータにセットして、リストに登録する。
	Columns (tab-separated): hintId, hintTitleJP, hintTitleEN, hintDescriptionJP, hintDescriptionEN, hintAnswerDescriptionJP, hintAnswerDescriptionEN, (unlockHint/unlockAnswer start false)
		
	■Usage
	InitProcess	　初期化時に呼び出し、Text/hints を読み込んで、データを登録する（再度呼ぶと読み直す）。
	*/

	// Initial function
	public static void InitProcess()
	{
		// Reset hints list.
		hintItems = new List<HintItem> ();

		// Load hints data from Text/hints.
		LoadHintItemsData ();
	}

	// Load hints data from Text/hints.
	private static void LoadHintItemsData()
	{
		// Clear the loaded data.
		hintItems.Clear();

		// Read hints as Tab-separated.
		TextAsset textFile = Resources.Load ("Text/hints") as TextAsset;
		// One row per line; the piece after the final newline is not a row.
		string[] fileDataArray = textFile.text.Split(char.Parse("\n"));

		// hintItem.
		HintItem hintItem = null;

		// Registration hints data.
		int iMax = fileDataArray.Length - 1;
		for (int idx = 0; idx < iMax; ++idx)
		{
			// Create instance.
			hintItem = new HintItem();

			// Read data.
			itemsDataArray = fileDataArray [idx].Split(char.Parse("\t"));

			// Set item data.
			hintItem.hintId = itemsDataArray [0];
			hintItem.hintTitleJP = itemsDataArray [1];
			hintItem.hintTitleEN = itemsDataArray [2];
			hintItem.hintDescriptionJP = itemsDataArray [3];
			hintItem.hintDescriptionEN = itemsDataArray [4];
			hintItem.hintAnswerDescriptionJP = itemsDataArray [5];
			hintItem.hintAnswerDescriptionEN = itemsDataArray [6];

			// Add instance into list.
			hintItems.Add (hintItem);
		}
	}
}
