using System;

namespace SaveGameFree
{
    /// <summary>
    /// One row of Text/hints, and its unlock state in the save.
    /// </summary>
    [Serializable]
    public class HintItem
    {
        public string hintId;
        public string hintTitleJP;
        public string hintTitleEN;
        public string hintDescriptionJP;
        public string hintDescriptionEN;
        public string hintAnswerDescriptionJP;
        public string hintAnswerDescriptionEN;
        public bool unlockHint;
        public bool unlockAnswer;
    }
}
