using System;

namespace SaveGameFree
{
    /// <summary>
    /// One row of Text/rooms. An empty neighbour id means no arrow that way.
    /// </summary>
    [Serializable]
    public class RoomItem
    {
        public string roomId = string.Empty;
        public string roomNameJP = string.Empty;
        public string roomNameEN = string.Empty;
        public string leftRoomId = string.Empty;
        public string backRoomId = string.Empty;
        public string rightRoomId = string.Empty;
        public bool subRoomFlag = false;
    }
}
