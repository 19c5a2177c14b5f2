using System;

namespace SaveGameFree
{
    /// <summary>
    /// One row of Text/objects. objectRelationalId names the used-look sprite, empty when the
    /// object is hidden once used.
    /// </summary>
    [Serializable]
    public class ObjectItem
    {
        public string objectId;
        public string objectRelationalId;
        public string objectDescriptionJP;
        public string objectDescriptionEN;
    }
}
