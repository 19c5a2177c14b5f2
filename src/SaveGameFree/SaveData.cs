using System;
using System.Collections.Generic;

namespace SaveGameFree
{
    /// <summary>
    /// The game's save. The dictionaries are written through the two serialized strings (see
    /// DictionaryExtensions.SaveDict/LoadDict). A new instance is an empty save.
    /// </summary>
    [Serializable]
    public class SaveData
    {
        public bool saved = false;
        public string serizlizedGameBoolDatas = string.Empty;
        public string serizlizedGameIntDatas = string.Empty;
        public Dictionary<string, bool> gameBoolDatas = new Dictionary<string, bool>();
        public Dictionary<string, int> gameIntDatas = new Dictionary<string, int>();
        public List<KeyItem> itemDatas = new List<KeyItem>();
        public RoomManagerItem roomManagerItem = new RoomManagerItem();
        public List<HintItem> hintDatas = new List<HintItem>();
    }
}
