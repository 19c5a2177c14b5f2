using System;

namespace SaveGameFree
{
    /// <summary>
    /// One line of Text/stories; rows with the same storyId and storyPage form one page.
    /// </summary>
    [Serializable]
    public class StoryItem
    {
        public string storyId;
        public int storyPage;
        public string storyDescriptionJP;
        public string storyDescriptionEN;
    }
}
