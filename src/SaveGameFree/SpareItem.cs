using System;

namespace SaveGameFree
{
    /// <summary>
    /// One row of Text/spares.
    /// </summary>
    [Serializable]
    public class SpareItem
    {
        public string spareId;
        public string spareDescriptionJP;
        public string spareDescriptionEN;
    }
}
