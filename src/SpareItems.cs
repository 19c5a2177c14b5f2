using System.Collections.Generic;
using UnityEngine;
using SaveGameFree;

/// <summary>
/// Static table of spare item descriptions loaded from the Text/spares resource.
/// </summary>
public static class SpareItems {

	// Spare item list.
	public static List<SpareItem> spareItems;
	// Read dataset.
	static string[] itemsDataArray;

	// Document for spare item setting
	/*
	■Summary
	Text/spares からデータを読み込んで、クラスのパラメータにセットして、リストに登録する。
		
	■Usage
	InitProcess	　初期化時に一度だけ呼び出し、Text/spares を読み込んで、データを登録する。
	*/

	// Initial function
	public static void InitProcess()
	{
		// Reset spare item list.
		spareItems = new List<SpareItem> ();

		// Load spare data from Text/spares.
		LoadSpareItemsData ();
	}

	// Load spare data from Text/spares.
	private static void LoadSpareItemsData()
	{
		// Clear the loaded data.
		spareItems.Clear();

		// Read spare items as Tab-separated.
		TextAsset textFile = Resources.Load ("Text/spares") as TextAsset;
		// Splits on "\n" only; with CRLF files the last column keeps a trailing carriage return.
		string[] fileDataArray = textFile.text.Split(char.Parse("\n"));

		// spareItem.
		SpareItem spareItem = null;

		// Registration spare item data.
		int iMax = fileDataArray.Length - 1;
		for (int idx = 0; idx < iMax; ++idx)
		{
			// Create instance.
			spareItem = new SpareItem();

			// Read data.
			itemsDataArray = fileDataArray [idx].Split(char.Parse("\t"));

			// Set item data.
			spareItem.spareId = itemsDataArray [0];
			// Each row needs at least three tab-separated columns: id, Japanese, English; fewer
			// throws.
			spareItem.spareDescriptionJP = itemsDataArray [1];
			spareItem.spareDescriptionEN = itemsDataArray [2];

			// Add instance into list.
			spareItems.Add (spareItem);


		}
	}

	// Get spare item at index in spare item list.
	public static SpareItem GetSpareItemAtIndex (int index)
	{
		SpareItem item = null;
		// Returns null for indices past the end; a negative index would throw.
		if (spareItems.Count > index) {
			item = spareItems [index];
		}

		return item;
	}

	// Get spare item index dependent on spare id.
	public static int GetSpareItemIndexFromId(string spareId)
	{
		int itemIndex = 0;

		bool found = false;
		for (; itemIndex < spareItems.Count; itemIndex++)
		{
			SpareItem spareItem = spareItems [itemIndex];
			if (spareItem.spareId.Equals (spareId)) {
				found = true;
				break;
			}
		}

		// An unknown id returns 0, the same as the first item, so callers cannot tell a miss from
		// a match.
		if(found != true){
			itemIndex = 0;
		}

		return itemIndex;
	}

	// Get spare item dependent on spare id.
	public static SpareItem GetSpareItemFromId(string spareId)
	{
		SpareItem returnValue = null;

		for (int itemIndex = 0; itemIndex < spareItems.Count; itemIndex++)
		{
			SpareItem spareItem = spareItems [itemIndex];
			if (spareItem.spareId.Equals (spareId)) {
				returnValue = spareItem;
				break;
			}
		}

		// Null when the id is absent; the first matching row wins on duplicate ids.
		return returnValue;
	}
}
