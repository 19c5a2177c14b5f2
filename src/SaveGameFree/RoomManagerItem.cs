using System;

namespace SaveGameFree
{
    /// <summary>
    /// The saved position: parent room and sub room names, the current and the last room rows.
    /// </summary>
    [Serializable]
    public class RoomManagerItem
    {
        public string rmCurrentParentRoomName = string.Empty;
        public string rmCurrentSubRoomRectName = string.Empty;
        public RoomItem rmLastRoomItem = new RoomItem();
        public RoomItem rmCurrentRoomItem = new RoomItem();
    }
}
