/*
 * Shows story text in uiText one line at a time with a typewriter effect, grouping lines into
 * pages. InitAndStart resets all state and arms a short countdown. When Update sees the countdown
 * run out, it calls SetNextLine, which takes the next line, advances currentLine and records when
 * the reveal started and how long it lasts. Each frame then reveals characters in proportion to
 * elapsed time. A mouse click either completes the current line at once or, if it is already
 * complete, moves to the next line, then the next page, and after the last page closes the story
 * popup through GameManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class StoryController : MonoBehaviour
{
    /// <summary>
    /// One page of story. Each string is a line, and the finished lines of a page stay on screen
    /// above the current one, separated by blank lines.
    /// </summary>
    [System.Serializable]
    public class ScenarioList
    {
        public List<string> List = new List<string>();

        public ScenarioList(List<string> list)
        {
            List = list;
        }
    }

    [SerializeField]
    public Text uiText;

    [SerializeField]
    public List<ScenarioList> scenarioList = new List<ScenarioList>();

    /// <summary>
    /// Seconds per character. A line's reveal time is its length times this value, so 20 characters
    /// at 0.05 take 1 second.
    /// </summary>
    [SerializeField, Range(0.001f, 0.3f)]
    float intervalForCharacterDisplay = 0.05f;

    public string storyId = string.Empty;

    private int currentPage = 0;
    private int currentLine = 0;
    private string currentText = string.Empty;
    private float timeUntilDisplay = 0;
    /// <summary>
    /// Holds the Time.time at which the current line began revealing, not a duration.
    /// </summary>
    private float timeElapsed = 1f;
    private int lastUpdateCharacter = -1;
    public bool messageFlow = true;
    private bool startFlag = false;
    /// <summary>
    /// Starts at 10, above Update's 1.5 gate, so the start countdown stays idle until InitAndStart
    /// sets it to 1.5.
    /// </summary>
    private float timeForStart = 10f;
    private bool readyFlag = true;

    public void InitAndStart(string receivedStoryId)
    {
        storyId = receivedStoryId;

        currentPage = 0;
        currentLine = 0;
        currentText = string.Empty;
        timeUntilDisplay = 0;
        timeElapsed = 1f;
        lastUpdateCharacter = -1;
        messageFlow = true;
        startFlag = false;
        readyFlag = true;
        timeForStart = 1.5f;

        uiText.text = string.Empty;
    }

    private void Update()
    {
        if (readyFlag)
        {
            // Falling 1.5 per second from 1.5, the countdown reaches 0 after about one second, and
            // then the first line of page 0 is loaded.
            if (timeForStart <= 1.5f)
            {
                timeForStart -= 1.5f * Time.deltaTime;
            }

            if (timeForStart <= 0f)
            {
                readyFlag = false;
                startFlag = true;
                SetNextLine();
            }
        }

        if (startFlag)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (messageFlow == false)
                {
                    if (currentLine < scenarioList[currentPage].List.Count)
                    {
                        messageFlow = true;
                        SetNextLine();
                    }
                    else
                    {
                        if (scenarioList.Count - 1 > currentPage)
                        {
                            currentLine = 0;
                            uiText.text = string.Empty;
                            currentPage++;
                            messageFlow = true;
                            SetNextLine();
                        }
                        else if (scenarioList.Count - 1 == currentPage)
                        {
                            GameManager.Instance.ClosePopupDialogStory(storyId);
                        }
                    }
                }
                else
                {
                    if (currentLine <= scenarioList[currentPage].List.Count)
                    {
                        messageFlow = false;

                        var earlierLines = string.Empty;

                        for (int i = 0; i < currentLine - 1; i++)
                        {
                            earlierLines = earlierLines + scenarioList[currentPage].List[i] + "\n\n";
                        }

                        uiText.text = earlierLines + currentText;
                    }
                }
            }

            if (messageFlow)
            {
                // The fraction of reveal time passed, clamped to 0..1, times the line length. For
                // example, 0.5 s into a 1 s line of 20 characters gives 10 characters.
                var passingCharacter = (int)(Mathf.Clamp01((Time.time - timeElapsed) / timeUntilDisplay) * currentText.Length);

                // The text is rebuilt only when the visible count changes. Once the full length is
                // shown and stops changing, the line counts as complete and the next click
                // advances.
                if (passingCharacter != lastUpdateCharacter)
                {
                    var earlierLines = string.Empty;

                    for (int i = 0; i < currentLine - 1; i++)
                    {
                        earlierLines = earlierLines + scenarioList[currentPage].List[i] + "\n\n";
                    }

                    uiText.text = earlierLines + currentText.Substring(0, passingCharacter);
                    lastUpdateCharacter = passingCharacter;
                }
                else if (messageFlow == true && lastUpdateCharacter > 0 && lastUpdateCharacter == currentText.Length)
                {
                    messageFlow = false;
                }
            }
        }
    }

    private void SetNextLine()
    {
        currentText = scenarioList[currentPage].List[currentLine];
        currentLine++;

        timeUntilDisplay = currentText.Length * intervalForCharacterDisplay;
        timeElapsed = Time.time;
        lastUpdateCharacter = -1;
    }
}
