using System.Collections.Generic;
using UnityEngine;
using SaveGameFree;

/// <summary>
/// Static table of key items loaded from the Text/items resource.
/// </summary>
public static class KeyItems {

	// Key item list.
	public static List<KeyItem> keyItems;
	// Read dataset.
	static string[] itemsDataArray;

	// Document for key items setting
	/*
	■Summary
	Text/items からデータを読み込んで、クラスのパラメータにセットして、リストに登録する。
	Columns (tab-separated): keyId, keyIconFileName, keyNameJP, keyNameEN, keyDescriptionJP, keyDescriptionEN, keySynthesisItemIdList, keyMaterialItemIdList
		
	■Usage
	InitProcess	　初期化時に呼び出し、Text/items を読み込んで、データを登録する（再度呼ぶと読み直す）。
	*/

	// Initial function
	public static void InitProcess()
	{
		// Reset key items list.
		keyItems = new List<KeyItem> ();

		// Load key items data from Text/items.
		LoadKeyItemsData ();
	}

	// Load key items data from Text/items.
	private static void LoadKeyItemsData()
	{
		// Clear the loaded data.
		keyItems.Clear();

		// Read key items as Tab-separated.
		TextAsset textFile = Resources.Load ("Text/items") as TextAsset;
		// One row per line; the piece after the final newline is not a row.
		string[] fileDataArray = textFile.text.Split(char.Parse("\n"));

		// keyItem.
		KeyItem keyItem = null;

		// Registration key items data.
		int iMax = fileDataArray.Length - 1;
		for (int idx = 0; idx < iMax; ++idx)
		{
			// Create instance.
			keyItem = new KeyItem();

			// Read data.
			itemsDataArray = fileDataArray [idx].Split(char.Parse("\t"));

			// Set item data.
			keyItem.keyId = itemsDataArray [0];
			keyItem.keyIconFileName = itemsDataArray [1];
			keyItem.keyNameJP = itemsDataArray [2];
			keyItem.keyNameEN = itemsDataArray [3];
			keyItem.keyDescriptionJP = itemsDataArray [4];
			keyItem.keyDescriptionEN = itemsDataArray [5];
			keyItem.keySynthesisItemIdList = ParseIdList (itemsDataArray [6]);
			keyItem.keyMaterialItemIdList = ParseIdList (itemsDataArray [7]);

			// Add instance into list.
			keyItems.Add (keyItem);
		}
	}

	// Item ids separated by commas; an empty column gives an empty list.
	private static List<string> ParseIdList(string column)
	{
		List<string> idList = new List<string> ();
		string[] ids = column.Split(char.Parse(","));
		for (int i = 0; i < ids.Length; i++)
		{
			if (ids [i] != string.Empty) {
				idList.Add (ids [i]);
			}
		}
		return idList;
	}
}
