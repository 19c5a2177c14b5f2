/*
 * Holds the state and rules of the first gimmick, which is solved when all three buttons show the
 * answer symbols from their own lists. inputList keeps the chosen index for each button. It is
 * saved under "SGMK001" on every check and restored in Awake. Once the gimmick is cleared, Update
 * waits about one second and then calls GameManager.UnlockItem once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.U2D;

public class GimmickController001Manager : MonoBehaviour
{
    /// <summary>
    /// The solution as sprite names: index 2 in selectList1, index 1 in selectList2 and index 3 in
    /// selectList3.
    /// </summary>
    private static string[] answerList = { "gimmick001_bt_s003", "gimmick001_bt_t001", "gimmick001_bt_c001" };
    public string[] selectList1 = { "gimmick001_bt_s001", "gimmick001_bt_s002", "gimmick001_bt_s003", "gimmick001_bt_s004" };
    public string[] selectList2 = { "gimmick001_bt_t004", "gimmick001_bt_t001", "gimmick001_bt_t002", "gimmick001_bt_t003" };
    public string[] selectList3 = { "gimmick001_bt_c002", "gimmick001_bt_c003", "gimmick001_bt_c004", "gimmick001_bt_c001" };

    private bool clear;
    /// <summary>
    /// Countdown for the unlock delay. It starts above spaceLimitTime, so Update leaves it alone
    /// until GameClear runs.
    /// </summary>
    private float spaceTime = 1f;
    private float spaceLimitTime = 0.7f;
    /// <summary>
    /// One chosen index per button, sized from answerList, so it starts as three zeros.
    /// </summary>
    public int[] inputList = new int[answerList.Length];
    private List<GameObject> buttonList;

    [SerializeField]
    public SpriteAtlas spriteAtlasGimmick;

    /// <summary>
    /// buttonList must be filled from the children before the saved input is applied to their
    /// images.
    /// </summary>
    private void Awake()
    {
        InitializeInputList();
        LoadStatusFromSaveData();
    }

    public bool GetClearStatus()
    {
        return clear;
    }

    public void GameClear()
    {
        spaceTime = spaceLimitTime;
        clear = true;
    }


    // Update is called once per frame
    void Update()
    {
        // Starting from 0.7 and subtracting 0.7 per second reaches 0 after about one second.
        // Resetting to 1 puts spaceTime above the limit again, so the countdown stops and
        // UnlockItem runs only once.
        if (clear)
        {
            if (spaceTime <= spaceLimitTime)
            {
                spaceTime -= spaceLimitTime * Time.deltaTime;
            }
            if (spaceTime <= 0)
            {
                spaceTime = 1;
                SingletonMonoBehaviour<GameManager>.Instance.UnlockItem();
                Debug.Log("GimmickController001 クリア");
            }
        }

    }

    /// <summary>
    /// Fills buttonList with the direct children in hierarchy order. That order decides each
    /// button's index into inputList and which select list it uses.
    /// </summary>
    public void InitializeInputList()
    {
        buttonList = new List<GameObject>();

        foreach (Transform child in transform)
        {
            buttonList.Add(child.gameObject);
        }
    }

    private void LoadStatusFromSaveData()
    {
        // A missing or empty array keeps the default zeros.
        int[] savedInputList = PlayerPrefsX.GetIntArray("SGMK001");
        if (savedInputList != null && savedInputList.Length > 0)
        {
            inputList = savedInputList;
        }

        for (int i = 0; i < inputList.Length && i < buttonList.Count; i++)
        {
            // Zero entries leave the button's sprite unchanged; any other entry shows the saved
            // symbol from that button's list.
            if (inputList[i] != 0)
            {
                Image image = buttonList[i].GetComponent<Image>();
                string selectString = string.Empty;
                if (i == 0)
                {
                    selectString = selectList1[inputList[i]];
                }
                else if (i == 1)
                {
                    selectString = selectList2[inputList[i]];
                }
                else if (i == 2)
                {
                    selectString = selectList3[inputList[i]];
                }
                image.sprite = spriteAtlasGimmick.GetSprite(selectString);
                image.sprite.name = selectString;
            }

        }
    }

    /// <summary>
    /// Ignored once cleared. Sets every button back to the first entry of its list, zeroes
    /// inputList and deletes the saved key.
    /// </summary>
    public void OnButtonReset()
    {
        if (GetClearStatus())
        {
            return;
        }

        for (int i = 0; i < inputList.Length && i < buttonList.Count; i++)
        {
            Image image = buttonList[i].GetComponent<Image>();
            string selectString = string.Empty;
            if (i == 0)
            {
                selectString = selectList1[0];
            }
            else if (i == 1)
            {
                selectString = selectList2[0];
            }
            else if (i == 2)
            {
                selectString = selectList3[0];
            }

            image.sprite = spriteAtlasGimmick.GetSprite(selectString);
            image.sprite.name = selectString;
            inputList[i] = 0;
        }
        PlayerPrefs.DeleteKey("SGMK001");
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns 0 when the transform is not one of the buttons, the same result as for the first
    /// button.
    /// </summary>
    public int GetButtonIndexFromGameObject(Transform receivedTransform)
    {
        int _buttonIndex = 0;

        for (int i = 0; i < buttonList.Count; i++)
        {
            if (receivedTransform.gameObject == buttonList[i])
            {
                _buttonIndex = i;
                break;
            }
        }

        return _buttonIndex;
    }

    /// <summary>
    /// Searches lists 1, 2 and 3 in that order and returns the index of the first match, or 0 when
    /// nothing matches. The lists share no names, so the index belongs to the button's own list.
    /// </summary>
    public int GetSelectListIndexFromString(string receivedString)
    {
        for (int i = 0; i < selectList1.Length; i++)
        {
            if (receivedString.Equals(selectList1[i]))
            {
                return i;
            }
        }

        for (int i = 0; i < selectList2.Length; i++)
        {
            if (receivedString.Equals(selectList2[i]))
            {
                return i;
            }
        }

        for (int i = 0; i < selectList3.Length; i++)
        {
            if (receivedString.Equals(selectList3[i]))
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Saves inputList on every call, match or not, so a partly entered code survives a restart.
    /// </summary>
    public bool CheckAvailable()
    {
        bool _result = true;

        if (!(selectList1[inputList[0]].Equals(answerList[0]) &&
            selectList2[inputList[1]].Equals(answerList[1]) &&
            selectList3[inputList[2]].Equals(answerList[2])))
        {
            _result = false;
        }

        PlayerPrefsX.SetIntArray("SGMK001", inputList);
        PlayerPrefs.Save();

        return _result;
    }
}
