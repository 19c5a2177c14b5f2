using System.Collections.Generic;
using UnityEngine;
using SaveGameFree;

/// <summary>
/// Static table of rooms loaded from the Text/rooms resource.
/// </summary>
public static class RoomItems {

	// Room list.
	public static List<RoomItem> roomItems;
	// Read dataset.
	static string[] itemsDataArray;

	// Document for rooms setting
	/*
	■Summary
	Text/rooms からデータを読み込んで、クラスのパラメータにセットして、リストに登録する。
	Columns (tab-separated): roomId, roomNameJP, roomNameEN, leftRoomId, backRoomId, rightRoomId, subRoomFlag
		
	■Usage
	InitProcess	　初期化時に呼び出し、Text/rooms を読み込んで、データを登録する（再度呼ぶと読み直す）。
	*/

	// Initial function
	public static void InitProcess()
	{
		// Reset rooms list.
		roomItems = new List<RoomItem> ();

		// Load rooms data from Text/rooms.
		LoadRoomItemsData ();
	}

	// Load rooms data from Text/rooms.
	private static void LoadRoomItemsData()
	{
		// Clear the loaded data.
		roomItems.Clear();

		// Read rooms as Tab-separated.
		TextAsset textFile = Resources.Load ("Text/rooms") as TextAsset;
		// One row per line; the piece after the final newline is not a row.
		string[] fileDataArray = textFile.text.Split(char.Parse("\n"));

		// roomItem.
		RoomItem roomItem = null;

		// Registration rooms data.
		int iMax = fileDataArray.Length - 1;
		for (int idx = 0; idx < iMax; ++idx)
		{
			// Create instance.
			roomItem = new RoomItem();

			// Read data.
			itemsDataArray = fileDataArray [idx].Split(char.Parse("\t"));

			// Set item data.
			roomItem.roomId = itemsDataArray [0];
			roomItem.roomNameJP = itemsDataArray [1];
			roomItem.roomNameEN = itemsDataArray [2];
			roomItem.leftRoomId = itemsDataArray [3];
			roomItem.backRoomId = itemsDataArray [4];
			roomItem.rightRoomId = itemsDataArray [5];
			roomItem.subRoomFlag = bool.Parse (itemsDataArray [6]);

			// Add instance into list.
			roomItems.Add (roomItem);
		}
	}

	// Get room item dependent on roomId; null when the id is absent.
	public static RoomItem GetRoomItemFromId(string roomId)
	{
		RoomItem returnValue = null;

		for (int itemIndex = 0; itemIndex < roomItems.Count; itemIndex++)
		{
			RoomItem roomItem = roomItems [itemIndex];
			if (roomItem.roomId.Equals (roomId)) {
				returnValue = roomItem;
				break;
			}
		}

		return returnValue;
	}
}
