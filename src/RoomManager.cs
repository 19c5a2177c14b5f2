using UnityEngine;
using SaveGameFree;

/// <summary>
/// Holds the room being shown: the parent room object, the sub room over it and the room table
/// rows of the current and the last room.
/// </summary>
public class RoomManager : SingletonMonoBehaviour<RoomManager> {

	// 全ルームの親（インスペクターで設定）
	public GameObject BaseRoom;

	public GameObject CurrentParentRoom { get; set; }
	public GameObject CurrentSubRoomRect { get; set; }
	public GameObject LastParentRoom { get; set; }

	// 空のルーム情報で始まる
	public RoomItem CurrentRoomItem { get; set; } = new RoomItem();
	public RoomItem LastRoomItem { get; set; } = new RoomItem();

	// ルームテーブルの行のコピーを現在のルームにする
	public void RefreshCurrentRoomItem(string roomId) {
		CurrentRoomItem = CopyRoomItem(RoomItems.GetRoomItemFromId(roomId));
	}

	// Copied field by field, so changing LastRoomItem never touches the table.
	static RoomItem CopyRoomItem(RoomItem source) {
		RoomItem copy = new RoomItem();
		copy.roomId = source.roomId;
		copy.roomNameJP = source.roomNameJP;
		copy.roomNameEN = source.roomNameEN;
		copy.leftRoomId = source.leftRoomId;
		copy.backRoomId = source.backRoomId;
		copy.rightRoomId = source.rightRoomId;
		copy.subRoomFlag = source.subRoomFlag;
		return copy;
	}
}
