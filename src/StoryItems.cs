/*
 * Loads story rows from the text resource "Text/stories" into a static list and answers lookups by
 * story id. Each line holds a tab-separated id, page number and two text columns. InitProcess must
 * run first, since every other method reads storyItems. GetStoryListFromId groups one story's rows
 * into pages in the shape StoryController displays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SaveGameFree;

public static class StoryItems
{
    public static List<StoryItem> storyItems;
    private static string[] itemsDataArray;

    public static void InitProcess()
    {
        storyItems = new List<StoryItem>();
        LoadStoryItemsData();
    }

    private static void LoadStoryItemsData()
    {
        storyItems.Clear();

        var textAssetData = Resources.Load("Text/stories") as TextAsset;
        var Lines = textAssetData.text.Split(char.Parse("\n"));

        // max stops one short, so the segment after the final newline is not parsed. For example,
        // "a\nb\n" splits into three parts and yields two rows.
        for (int i = 0, max = Lines.Length - 1; i < max; i++)
        {
            var item = new StoryItem();

            // Each row needs at least four columns and an integer second column. Otherwise
            // indexing or int.Parse throws and loading stops at that row.
            itemsDataArray = Lines[i].Split(Char.Parse("\t"));
            item.storyId = itemsDataArray[0];
            item.storyPage = int.Parse(itemsDataArray[1]);
            item.storyDescriptionJP = itemsDataArray[2];
            item.storyDescriptionEN = itemsDataArray[3];

            storyItems.Add(item);
        }
    }

    /// <summary>
    /// A new page starts whenever storyPage differs from the previous matching row, so a page's
    /// rows must be contiguous. The text follows the system language. Rows with page 0 before any other page
    /// are dropped, since no list exists yet.
    /// </summary>
    public static List<StoryController.ScenarioList> GetStoryListFromId(string storyId)
    {
        var resultList = new List<StoryController.ScenarioList>();
        var currentPage = 0;
        StoryController.ScenarioList currentScenarioList = null;

        for (int i = 0; i < storyItems.Count; i++)
        {
            var item = storyItems[i];

            if (item.storyId.Equals(storyId))
            {
                if (currentPage != item.storyPage)
                {
                    var tmpList = new List<string>();
                    currentScenarioList = new StoryController.ScenarioList(tmpList);

                    resultList.Add(currentScenarioList);
                }

                // The Japanese column is chosen only when the system language is Japanese. Every
                // other language gets the English column.
                if (currentScenarioList != null) currentScenarioList.List.Add(Application.systemLanguage.ToString() == "Japanese" ? item.storyDescriptionJP : item.storyDescriptionEN);
                currentPage = item.storyPage;
            }
        }

        return resultList;
    }


    /// <summary>
    /// Returns null when index is at or past the end. A negative index passes the check, and the
    /// list indexer then throws.
    /// </summary>
    public static StoryItem GetStoryItemAtIndex(int index)
    {
        StoryItem item = null;

        if (storyItems.Count > index)
        {
            item = storyItems[index];
        }

        return item;
    }

    /// <summary>
    /// Returns the first matching index, or 0 when no row matches, so a miss looks the same as a
    /// match at index 0.
    /// </summary>
    public static int GetStoryItemIndexFromId(string storyId)
    {
        var index = 0;
        var checkFlag = false;

        for (; index < storyItems.Count; index++)
        {
            var item = storyItems[index];

            if (item.storyId.Equals(storyId))
            {
                checkFlag = true;
                break;
            }
        }

        if (!checkFlag)
        {
            index = 0;
        }

        return index;
    }

    /// <summary>
    /// Returns the first row with this id by case-sensitive equality, or null when none matches.
    /// </summary>
    public static StoryItem GetStoryItemFromId(string storyId)
    {
        StoryItem retItem = null;

        for (int i = 0; i < storyItems.Count; i++)
        {
            var item = storyItems[i];

            if (item.storyId.Equals(storyId))
            {
                retItem = item;
                break;
            }
        }

        return retItem;
    }
}
