using System.Collections.Generic;
using UnityEngine;
using SaveGameFree;

/// <summary>
/// Static table of objects loaded from the Text/objects resource.
/// </summary>
public static class ObjectItems {

	// Object list.
	public static List<ObjectItem> objectItems;
	// Read dataset.
	static string[] itemsDataArray;

	// Document for objects setting
	/*
	■Summary
	Text/objects からデータを読み込んで、クラスのパラメータにセットして、リストに登録する。
	Columns (tab-separated): objectId, objectRelationalId, objectDescriptionJP, objectDescriptionEN
		
	■Usage
	InitProcess	　初期化時に呼び出し、Text/objects を読み込んで、データを登録する（再度呼ぶと読み直す）。
	*/

	// Initial function
	public static void InitProcess()
	{
		// Reset objects list.
		objectItems = new List<ObjectItem> ();

		// Load objects data from Text/objects.
		LoadObjectItemsData ();
	}

	// Load objects data from Text/objects.
	private static void LoadObjectItemsData()
	{
		// Clear the loaded data.
		objectItems.Clear();

		// Read objects as Tab-separated.
		TextAsset textFile = Resources.Load ("Text/objects") as TextAsset;
		// One row per line; the piece after the final newline is not a row.
		string[] fileDataArray = textFile.text.Split(char.Parse("\n"));

		// objectItem.
		ObjectItem objectItem = null;

		// Registration objects data.
		int iMax = fileDataArray.Length - 1;
		for (int idx = 0; idx < iMax; ++idx)
		{
			// Create instance.
			objectItem = new ObjectItem();

			// Read data.
			itemsDataArray = fileDataArray [idx].Split(char.Parse("\t"));

			// Set item data.
			objectItem.objectId = itemsDataArray [0];
			objectItem.objectRelationalId = itemsDataArray [1];
			objectItem.objectDescriptionJP = itemsDataArray [2];
			objectItem.objectDescriptionEN = itemsDataArray [3];

			// Add instance into list.
			objectItems.Add (objectItem);
		}
	}

	// Get object item dependent on objectId; null when the id is absent.
	public static ObjectItem GetObjectItemFromId(string objectId)
	{
		ObjectItem returnValue = null;

		for (int itemIndex = 0; itemIndex < objectItems.Count; itemIndex++)
		{
			ObjectItem objectItem = objectItems [itemIndex];
			if (objectItem.objectId.Equals (objectId)) {
				returnValue = objectItem;
				break;
			}
		}

		return returnValue;
	}
}
