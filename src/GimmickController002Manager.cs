/*
 * Runs the second gimmick, a swap puzzle. A first tap highlights a tile, and a second tap swaps
 * the two tiles' positions and their inputList entries. inputList[k] is the index of the starting
 * slot that tile k now occupies; it is saved under "SGMK002" on each check and reapplied in Awake.
 * The puzzle is solved when inputList equals answerList, and clearing triggers one delayed
 * UnlockItem, as in the first gimmick.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GimmickController002Manager : MonoBehaviour
{
    /// <summary>
    /// Starts as the identity order, with each tile in its own slot.
    /// </summary>
    public int[] inputList   = { 0, 1, 2, 3 };
    public List<GameObject> buttonList;

    /// <summary>
    /// Target layout: tile 0 in slot 3, tile 1 in slot 0, tile 2 in slot 1 and tile 3 in slot 2.
    /// </summary>
    private int[] answerList = { 3, 0, 1, 2 };

    private bool clear;
    private GameObject selectedButton;
    private int selectedIndex;
    private float spaceTime = 1f;
    private float spaceLimitTime = 0.7f;

    private void Awake()
    {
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
            }
        }

    }


    private void LoadStatusFromSaveData()
    {
        // All positions are read before any tile moves, because moving first would overwrite
        // starting positions not yet read. For saved {1,0,2,3}, tile 0 goes to tile 1's starting
        // position and tile 1 goes to tile 0's.
        int[] savedInputList = PlayerPrefsX.GetIntArray("SGMK002");
        if (savedInputList != null && savedInputList.Length > 0)
        {
            inputList = savedInputList;
            List<Vector3> _positionList = new List<Vector3>();
            for (int i = 0; i < inputList.Length; i++)
            {
                _positionList.Add(new Vector3(buttonList[inputList[i]].transform.position.x, buttonList[inputList[i]].transform.position.y, buttonList[inputList[i]].transform.position.z));
            }
            for (int j = 0; j < buttonList.Count; j++)
            {
                buttonList[j].transform.position = _positionList[j];
                Debug.Log(buttonList[j].transform.position);
            }
        }


    }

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
    /// Tapping the selected tile again swaps it with itself, which changes nothing except clearing
    /// the selection.
    /// </summary>
    public void changeButtonStatus(Transform receivedTransform, int toIndex)
    {
        if (selectedButton == null)
        {
            selectedButton = receivedTransform.gameObject;
            Image image = selectedButton.GetComponent<Image>();
            // Alpha 0.6 marks the selected tile until the second tap restores full opacity.
            image.color = new Color(1, 1, 1, 0.6f);
            selectedIndex = toIndex;
        }
        else
        {
            int _tmpIndex = inputList[toIndex];
            inputList[toIndex] = inputList[selectedIndex];
            inputList[selectedIndex] = _tmpIndex;

            Vector3 _tmpPosition = new Vector3(buttonList[selectedIndex].transform.position.x, buttonList[selectedIndex].transform.position.y, buttonList[selectedIndex].transform.position.z);
            selectedButton.transform.position = new Vector3(buttonList[toIndex].transform.position.x, buttonList[toIndex].transform.position.y, buttonList[toIndex].transform.position.z);
            receivedTransform.position = _tmpPosition;

            Image selectedImage = selectedButton.GetComponent<Image>();

            selectedImage.color = new Color(1, 1, 1, 1.0f);

            Image tappedImage = receivedTransform.GetComponent<Image>();

            tappedImage.color = new Color(1, 1, 1, 1.0f);

            selectedButton = null;
            selectedIndex = 0;
        }
    }

    /// <summary>
    /// Saves inputList on every tap, including the first tap of a pair, which changes nothing.
    /// </summary>
    public bool CheckAvailable()
    {
        bool _result = true;

        for (int i = 0; i < inputList.Length && i < answerList.Length; i++)
        {
            if (!inputList[i].Equals(answerList[i]))
            {
                _result = false;
                break;
            }
        }

        PlayerPrefsX.SetIntArray("SGMK002", inputList);
        PlayerPrefs.Save();

        return _result;
    }
}
