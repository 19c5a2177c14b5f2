/*
 * Handles a tap on one of the first gimmick's three symbol buttons, each of which cycles through
 * its own symbol list. A tap reads the current symbol from the sprite name, steps to the next
 * index with wrap-around, stores that index in the manager's inputList at the button's position,
 * and swaps the sprite. The manager's CheckAvailable then saves the input. On a match, the saved
 * key is removed and the gimmick is marked clear, after which taps are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimmickController001 : MonoBehaviour
{
    private GimmickController001Manager gimmickController001Manager;
    public Image buttonImage;

    /// <summary>
    /// The manager is looked up on the parent, so each button must be a direct child of the object
    /// holding GimmickController001Manager.
    /// </summary>
    private void Awake()
    {
        gimmickController001Manager = transform.parent.GetComponent<GimmickController001Manager>();
    }

    /// <summary>
    /// Handler for the button tied to selectList1. With 4 entries, index 3 wraps to 0 and any other
    /// index goes up by one; for example, s002 at index 1 becomes s003 at index 2.
    /// </summary>
    public void OnButtonClick1()
    {
        if (gimmickController001Manager.GetClearStatus())
        {
            return;
        }
        var prevString = buttonImage.GetComponent<Image>().sprite.name;

        // Matches against all three lists and returns 0 when the name is in none of them.
        int symbolIndex = gimmickController001Manager.GetSelectListIndexFromString(prevString);

        if (symbolIndex >= gimmickController001Manager.selectList1.Length - 1)
        {
            symbolIndex = 0;
        }
        else
        {
            symbolIndex++;
        }

        int buttonIndex = gimmickController001Manager.GetButtonIndexFromGameObject(buttonImage.transform);

        gimmickController001Manager.inputList[buttonIndex] = symbolIndex;
        var selectString = gimmickController001Manager.selectList1[symbolIndex];
        buttonImage.sprite = gimmickController001Manager.spriteAtlasGimmick.GetSprite(selectString);
        // The sprite name is set to the list entry so that the next tap's lookup by name finds it.
        buttonImage.sprite.name = selectString;

        if (gimmickController001Manager.CheckAvailable()) {
            Debug.Log("GimmickController001 チェックOK");
            // Deleting the saved input after a match means a reload does not restore a solved
            // layout. GameClear starts the manager's delayed unlock.
            PlayerPrefs.DeleteKey("SGMK001");
            PlayerPrefs.Save();
            gimmickController001Manager.GameClear();
            SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
        }
    }

    /// <summary>
    /// Same steps as OnButtonClick1, but cycling selectList2.
    /// </summary>
    public void OnButtonClick2()
    {
        if (gimmickController001Manager.GetClearStatus())
        {
            return;
        }

        var prevString = buttonImage.GetComponent<Image>().sprite.name;
        int symbolIndex = gimmickController001Manager.GetSelectListIndexFromString(prevString);

        if (symbolIndex >= gimmickController001Manager.selectList2.Length - 1)
        {
            symbolIndex = 0;
        }
        else
        {
            symbolIndex++;
        }

        int buttonIndex = gimmickController001Manager.GetButtonIndexFromGameObject(buttonImage.transform);

        gimmickController001Manager.inputList[buttonIndex] = symbolIndex;
        var selectString = gimmickController001Manager.selectList2[symbolIndex];
        buttonImage.sprite = gimmickController001Manager.spriteAtlasGimmick.GetSprite(selectString);
        buttonImage.sprite.name = selectString;

        if (gimmickController001Manager.CheckAvailable())
        {
            Debug.Log("GimmickController001 チェックOK");
            PlayerPrefs.DeleteKey("SGMK001");
            PlayerPrefs.Save();
            gimmickController001Manager.GameClear();
            SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
        }

    }

    /// <summary>
    /// Same steps as OnButtonClick1, but cycling selectList3.
    /// </summary>
    public void OnButtonClick3()
    {
        if (gimmickController001Manager.GetClearStatus())
        {
            return;
        }

        var prevString = buttonImage.GetComponent<Image>().sprite.name;

        int symbolIndex = gimmickController001Manager.GetSelectListIndexFromString(prevString);

        if (symbolIndex >= gimmickController001Manager.selectList3.Length - 1)
        {
            symbolIndex = 0;
        }
        else
        {
            symbolIndex++;
        }

        int buttonIndex = gimmickController001Manager.GetButtonIndexFromGameObject(buttonImage.transform);

        gimmickController001Manager.inputList[buttonIndex] = symbolIndex;
        var selectString = gimmickController001Manager.selectList3[symbolIndex];
        buttonImage.sprite = gimmickController001Manager.spriteAtlasGimmick.GetSprite(selectString);
        buttonImage.sprite.name = selectString;

        if (gimmickController001Manager.CheckAvailable())
        {
            Debug.Log("GimmickController001 チェックOK");
            PlayerPrefs.DeleteKey("SGMK001");
            PlayerPrefs.Save();
            gimmickController001Manager.GameClear();
            SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
        }

    }
}
