using System;

namespace SaveGameFree
{
    /// <summary>
    /// One row of Text/gimmicks.
    /// </summary>
    [Serializable]
    public class GimmickItem
    {
        public string gimmickId;
        public string gimmickDescriptionJP;
        public string gimmickDescriptionEN;
        public string gimmickUnlockMessageJP;
        public string gimmickUnlockMessageEN;
    }
}
