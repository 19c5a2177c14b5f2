using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One symbol button of the three-symbol code lock. Its parent must hold the
/// GimmickController001Manager.
/// </summary>
public class GimmickController001 : MonoBehaviour
{
    private GimmickController001Manager gimmickController010Manager;
    public Image buttonImage;

    private void Awake()
    {
        gimmickController010Manager = transform.parent.GetComponent<GimmickController001Manager>();
    }

    /// <summary>
    /// Click handler for the first column. Each tap moves the button to the next symbol in
    /// selectList1 and wraps from the last back to the first. For example, with 4 symbols, index 3
    /// goes back to 0.
    /// </summary>
    public void OnButtonClick1()
    {
        if (gimmickController010Manager.GetClearStatus())
        {
            return;
        }
        // The current symbol is found from the sprite name, which is why every sprite assignment
        // below also sets the name.
        var prevString = buttonImage.GetComponent<Image>().sprite.name;

        int _toIndex = gimmickController010Manager.GetSelectListIndexFromString(prevString);

        // Wraps around at the end of the list. Using >= also sends a bad index back to 0.
        if (_toIndex >= gimmickController010Manager.selectList1.Length - 1)
        {
            _toIndex = 0;
        }
        else
        {
            _toIndex++;
        }

        int _fromIndex = gimmickController010Manager.GetButtonIndexFromGameObject(buttonImage.transform);

        // The entry for this button's slot is updated before CheckAvailable reads it, and
        // CheckAvailable also saves it.
        gimmickController010Manager.inputList[_fromIndex] = _toIndex;
        var selectString = gimmickController010Manager.selectList1[_toIndex];
        buttonImage.sprite = gimmickController010Manager.spriteAtlasGimmick.GetSprite(selectString);
        buttonImage.sprite.name = selectString;

        if (gimmickController010Manager.CheckAvailable()) {
            Debug.Log("GimmickController001 チェックOK");
            // Once solved, the saved progress is deleted, so the lock is not restored half-done.
            PlayerPrefs.DeleteKey("SGMK001");
            PlayerPrefs.Save();
            gimmickController010Manager.GameClear();
            SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
        }
    }

    /// <summary>
    /// Same as OnButtonClick1, but cycles through selectList2 for the second column.
    /// </summary>
    public void OnButtonClick2()
    {
        if (gimmickController010Manager.GetClearStatus())
        {
            return;
        }

        var prevString = buttonImage.GetComponent<Image>().sprite.name;
        int _toIndex = gimmickController010Manager.GetSelectListIndexFromString(prevString);

        if (_toIndex >= gimmickController010Manager.selectList2.Length - 1)
        {
            _toIndex = 0;
        }
        else
        {
            _toIndex++;
        }

        int _fromIndex = gimmickController010Manager.GetButtonIndexFromGameObject(buttonImage.transform);

        gimmickController010Manager.inputList[_fromIndex] = _toIndex;
        var selectString = gimmickController010Manager.selectList2[_toIndex];
        buttonImage.sprite = gimmickController010Manager.spriteAtlasGimmick.GetSprite(selectString);
        buttonImage.sprite.name = selectString;

        if (gimmickController010Manager.CheckAvailable())
        {
            Debug.Log("GimmickController001 チェックOK");
            PlayerPrefs.DeleteKey("SGMK001");
            PlayerPrefs.Save();
            gimmickController010Manager.GameClear();
            SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
        }

    }

    /// <summary>
    /// Same as OnButtonClick1, but cycles through selectList3 for the third column.
    /// </summary>
    public void OnButtonClick3()
    {
        if (gimmickController010Manager.GetClearStatus())
        {
            return;
        }

        var prevString = buttonImage.GetComponent<Image>().sprite.name;

        int _toIndex = gimmickController010Manager.GetSelectListIndexFromString(prevString);

        if (_toIndex >= gimmickController010Manager.selectList3.Length - 1)
        {
            _toIndex = 0;
        }
        else
        {
            _toIndex++;
        }

        int _fromIndex = gimmickController010Manager.GetButtonIndexFromGameObject(buttonImage.transform);

        gimmickController010Manager.inputList[_fromIndex] = _toIndex;
        var selectString = gimmickController010Manager.selectList3[_toIndex];
        buttonImage.sprite = gimmickController010Manager.spriteAtlasGimmick.GetSprite(selectString);
        buttonImage.sprite.name = selectString;

        if (gimmickController010Manager.CheckAvailable())
        {
            Debug.Log("GimmickController001 チェックOK");
            PlayerPrefs.DeleteKey("SGMK001");
            PlayerPrefs.Save();
            gimmickController010Manager.GameClear();
            SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
        }

    }
}
