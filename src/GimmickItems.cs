using System.Collections.Generic;
using UnityEngine;
using SaveGameFree;

/// <summary>
/// Static table of gimmicks loaded from the Text/gimmicks resource.
/// </summary>
public static class GimmickItems {

	// Gimmick list.
	public static List<GimmickItem> gimmickItems;
	// Read dataset.
	static string[] itemsDataArray;

	// Document for gimmicks setting
	/*
	■Summary
	Text/gimmicks からデータを読み込んで、クラスのパラメータにセットして、リストに登録する。
	Columns (tab-separated): gimmickId, gimmickDescriptionJP, gimmickDescriptionEN, gimmickUnlockMessageJP, gimmickUnlockMessageEN
		
	■Usage
	InitProcess	　初期化時に呼び出し、Text/gimmicks を読み込んで、データを登録する（再度呼ぶと読み直す）。
	*/

	// Initial function
	public static void InitProcess()
	{
		// Reset gimmicks list.
		gimmickItems = new List<GimmickItem> ();

		// Load gimmicks data from Text/gimmicks.
		LoadGimmickItemsData ();
	}

	// Load gimmicks data from Text/gimmicks.
	private static void LoadGimmickItemsData()
	{
		// Clear the loaded data.
		gimmickItems.Clear();

		// Read gimmicks as Tab-separated.
		TextAsset textFile = Resources.Load ("Text/gimmicks") as TextAsset;
		// One row per line; the piece after the final newline is not a row.
		string[] fileDataArray = textFile.text.Split(char.Parse("\n"));

		// gimmickItem.
		GimmickItem gimmickItem = null;

		// Registration gimmicks data.
		int iMax = fileDataArray.Length - 1;
		for (int idx = 0; idx < iMax; ++idx)
		{
			// Create instance.
			gimmickItem = new GimmickItem();

			// Read data.
			itemsDataArray = fileDataArray [idx].Split(char.Parse("\t"));

			// Set item data.
			gimmickItem.gimmickId = itemsDataArray [0];
			gimmickItem.gimmickDescriptionJP = itemsDataArray [1];
			gimmickItem.gimmickDescriptionEN = itemsDataArray [2];
			gimmickItem.gimmickUnlockMessageJP = itemsDataArray [3];
			gimmickItem.gimmickUnlockMessageEN = itemsDataArray [4];

			// Add instance into list.
			gimmickItems.Add (gimmickItem);
		}
	}

	// Get gimmick item dependent on gimmickId; null when the id is absent.
	public static GimmickItem GetGimmickItemFromId(string gimmickId)
	{
		GimmickItem returnValue = null;

		for (int itemIndex = 0; itemIndex < gimmickItems.Count; itemIndex++)
		{
			GimmickItem gimmickItem = gimmickItems [itemIndex];
			if (gimmickItem.gimmickId.Equals (gimmickId)) {
				returnValue = gimmickItem;
				break;
			}
		}

		return returnValue;
	}
}
