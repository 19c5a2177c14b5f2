using System;
using System.Collections.Generic;

namespace SaveGameFree
{
    /// <summary>
    /// One row of Text/items, and a held item in the save (with its count).
    /// keySynthesisItemIdList: the items this one can be combined into.
    /// keyMaterialItemIdList: the items this one is made of, or splits into.
    /// </summary>
    [Serializable]
    public class KeyItem
    {
        public string keyId;
        public string keyIconFileName;
        public string keyNameJP;
        public string keyNameEN;
        public string keyDescriptionJP;
        public string keyDescriptionEN;
        public int keyCount;
        public List<string> keySynthesisItemIdList = new List<string>();
        public List<string> keyMaterialItemIdList = new List<string>();
    }
}
