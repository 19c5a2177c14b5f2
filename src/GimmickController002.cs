/*
 * Forwards a tap on one of the second gimmick's tiles to its manager, which selects or swaps
 * tiles. If the order then matches, the saved key is deleted, the gimmick is marked clear and the
 * gimmick sound plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimmickController002 : MonoBehaviour
{
    private GimmickController002Manager gimmickController002Manager;

    private void Awake()
    {
        gimmickController002Manager = transform.parent.GetComponent<GimmickController002Manager>();
    }

    public void OnButtonClick()
    {
        if (gimmickController002Manager.GetClearStatus())
        {
            return;
        }
        int buttonIndex = gimmickController002Manager.GetButtonIndexFromGameObject(transform);

        gimmickController002Manager.changeButtonStatus(transform, buttonIndex);

        if (gimmickController002Manager.CheckAvailable())
        {
            PlayerPrefs.DeleteKey("SGMK002");
            PlayerPrefs.Save();
            gimmickController002Manager.GameClear();
            SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
        }
    }
}
