/*
 * Handles the game manager's UI button presses: moving between rooms, start, continue and reset,
 * the sound toggle, quitting, outside links and sharing. Start, Continue and the confirmed reset
 * follow one path. Each plays the click sound, runs a one-time state reset guarded by
 * selectButtonIndexForPopup, calls StartProcess and sets timeForStart to 0.5. The reset and quit
 * dialogs get their label text from the system language, Japanese or English, before they are
 * shown. The sound toggle keeps its state in PlayerPrefs under "SOUND" and updates the menu button
 * and the ready-screen button together.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.U2D;
using SocialConnector;
using System.IO;

public partial class GameManager : SingletonMonoBehaviour<GameManager>
{
    /// <summary>
    /// Fade requests passed to StartFadeAnimation; the IM and SL suffixes select the immediate and
    /// slow variants of a fade in or fade out.
    /// </summary>
    private enum FadeAnimation { FADE_IN, FADE_OUT, FADE_OUT_IN, FADE_IN_IM, FADE_OUT_IM, FADE_IN_SL, FADE_OUT_SL }

    /// <summary>
    /// Serializable so Unity can store it and edit it in the inspector; it is a plain data record
    /// with no behaviour of its own.
    /// </summary>
    [System.Serializable]
    public class PopupItem
    {
        public int popupNumber;
        public int popupType;
        public List<string> popupCustomTextList;
        public bool getNewItemFlag;
        public bool synthItemFlag;

	    public bool soundFlag;

        public SaveGameFree.KeyItem popupKeyItem;
        public SaveGameFree.SpareItem popupSpareItem;
        public SaveGameFree.GimmickItem popupGimmickItem;

        public string popupImageStateCode;
    }

    /// <summary>
    /// Serializable data record that ties an action number and code to the object and collider it
    /// affects, with a default position kept for each.
    /// </summary>
    [System.Serializable]
    public class ActionItem
    {
        public int actionNumber;
        public GameObject actionObject;
        public GameObject actionCollider;
        public bool actionNeedPosition;
        public Vector3 actionDefaultObjectPosition;
        public Vector3 actionDefaultColliderPosition;

        public string actionCode;
        public string actionSoundCode;
    }


    /// <summary>
    /// Ignored while restrictTouchFlag is set. The move happens only when no fade is running and
    /// the current room has a non-null, non-empty rightRoomId; otherwise the tap does nothing.
    /// </summary>
    public void ButtonClickForRight()
    {
        if (restrictTouchFlag)
        {
            return;
        }

        SaveGameFree.RoomItem crnRoomItem = RoomManager.Instance.CurrentRoomItem;
        if (!fadeAnimation && crnRoomItem.rightRoomId != null && !crnRoomItem.rightRoomId.Equals(string.Empty))
        {
            MoveMainRoom(crnRoomItem.rightRoomId);
        }
    }

    /// <summary>
    /// Maps each request to the matching FadeController call on fadeDialog1; a value outside the
    /// enum falls to default and does nothing.
    /// </summary>
    private void StartFadeAnimation(FadeAnimation request)
    {
        switch (request)
        {
            case FadeAnimation.FADE_IN:
                {
                    fadeDialog1.GetComponent<FadeController>().StartFadeIn();
                    break;
                }
            case FadeAnimation.FADE_OUT:
                {
                    fadeDialog1.GetComponent<FadeController>().StartFadeOut();
                    break;
                }
            case FadeAnimation.FADE_OUT_IN:
                {
                    fadeDialog1.GetComponent<FadeController>().StartFadeOutIn();
                    break;
                }
            case FadeAnimation.FADE_IN_IM:
                {
                    fadeDialog1.GetComponent<FadeController>().StartFadeInImmediately();
                    break;
                }
            case FadeAnimation.FADE_OUT_IM:
                {
                    fadeDialog1.GetComponent<FadeController>().StartFadeOutImmediately();
                    break;
                }
            case FadeAnimation.FADE_IN_SL:
                {
                    fadeDialog1.GetComponent<FadeController>().StartFadeInSlowly();
                    break;
                }
            case FadeAnimation.FADE_OUT_SL:
                {
                    fadeDialog1.GetComponent<FadeController>().StartFadeOutSlowly();
                    break;
                }
            default:
                {
                    break;
                }
        }
    }


    /// <summary>
    /// With save data present, only the reset confirmation dialog opens, and nothing starts until
    /// ButtonClickForInitOk. Without save data, the game starts at once, as Continue does.
    /// </summary>
    public void ButtonClickForStart()
    {
        if (CheckSaveDataExist())
        {
            Text text = initDialog.transform.Find("Container/ConstInitLabel").GetComponent<Text>();
            // Compares the SystemLanguage enum name, so every language other than Japanese gets
            // the English text.
            if (Application.systemLanguage.ToString() == "Japanese")
            {
                text.text = "セーブデータを削除して\n最初からやり直しますか？";
            }
            else
            {
                text.text = "Would you like to delete the save data and start over from the beginning?";
            }
            initDialog.SetActive(true);
        }
        else
        {
            PlaySoundEffect("se_button1");
            // The reset runs only once, because it sets selectButtonIndexForPopup to 1 and later
            // presses skip it. It clears readyCurtainFlag and pushForButtonAction, sets game time
            // back to normal speed and closes the ad views.
            if (selectButtonIndexForPopup == 0)
            {
                readyCurtainFlag = false;
                pushForButtonAction = false;
                selectButtonIndexForPopup = 1;
                Time.timeScale = 1;
                CloseAllAdView();
            }

            //ポップアップを閉ざさず時間経過で消滅
            StartProcess();           

            timeForStart = 0.5f;
        }
    }


    /// <summary>
    /// Same start path as a fresh start, but without the save-data check, so existing progress is
    /// kept.
    /// </summary>
    public void ButtonClickForContinue()
    {
        PlaySoundEffect("se_button1");
        if (selectButtonIndexForPopup == 0)
        {
            readyCurtainFlag = false;
            pushForButtonAction = false;
            selectButtonIndexForPopup = 1;
            Time.timeScale = 1;
            CloseAllAdView();
        }

        //ポップアップを閉ざさず時間経過で消滅
        StartProcess();
        timeForStart = 0.5f;
    }


    public void ButtonClickForReport()
    {
        PlaySoundEffect("se_button1");        
        Mailer.OpenMailer();
    }

    /// <summary>
    /// A stored "SOUND" value of true means muted. When it reads false, the press mutes the BGM,
    /// shows the off sprite and stores true; the other branch does the reverse. The click sound
    /// plays only in the branch that turns sound on.
    /// </summary>
    public void ButtonClickForSound()
    {
        Image soundImage = soundButtonForMenu.GetComponent<Image>();
        Image soundImageForReady = soundButton.GetComponent<Image>();
        if (!PlayerPrefsX.GetBool("SOUND"))
        {
            BgmManager.Instance.CurrentAudioSource.volume = 0;
            soundImage.sprite = spriteAtlasParts.GetSprite("bt_sound_off");
            soundImageForReady.sprite = spriteAtlasParts.GetSprite("bt_sound_off");
            PlayerPrefsX.SetBool("SOUND", true);
            // PlayerPrefs.Save writes the change to disk at once instead of waiting for the app to
            // quit.
            PlayerPrefs.Save();
        }
        else
        {
            BgmManager.Instance.CurrentAudioSource.volume = 1;
            PlaySoundEffect("se_button1");
            soundImage.sprite = spriteAtlasParts.GetSprite("bt_sound_on"); ;
            soundImageForReady.sprite = spriteAtlasParts.GetSprite("bt_sound_on"); ;
            PlayerPrefsX.SetBool("SOUND", false);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Only sets the label in the right language and shows the dialog; quitting itself happens in
    /// ButtonClickForFinishOk.
    /// </summary>
    public void ButtonClickForFinish()
    {
        Text text = finishDialog.transform.Find("Container/ConstFinishLabel").GetComponent<Text>();
        if (Application.systemLanguage.ToString() == "Japanese")
        {
            text.text = "アプリを終了しますか？";
        }
        else
        {
            text.text = "Do you want to finish?";
        }
        finishDialog.SetActive(true);
    }

    public void ButtonClickForFinishOk()
    {
        Application.Quit();
    }

    public void ButtonClickForFinishCancel()
    {
        finishDialog.SetActive(false);
    }

    /// <summary>
    /// Confirmed reset: hides the dialog, runs AllInitProcess, then the same one-time reset as a
    /// start, then LoadProcess, and only after that StartProcess.
    /// </summary>
    public void ButtonClickForInitOk()
    {
        initDialog.SetActive(false);
        AllInitProcess();
        PlaySoundEffect("se_button1");
        if (selectButtonIndexForPopup == 0)
        {
            readyCurtainFlag = false;
            pushForButtonAction = false;
            selectButtonIndexForPopup = 1;
            Time.timeScale = 1;
            CloseAllAdView();
        }
        LoadProcess();

        //ポップアップを閉ざさず時間経過で消滅
        StartProcess();
        timeForStart = 0.5f;
    }

    public void ButtonClickForInitCancel()
    {
        initDialog.SetActive(false);
    }

    /// <summary>
    /// Each link button plays the click sound first and then opens a fixed address through the
    /// platform.
    /// </summary>
    public void ButtonClickForPR()
    {
        PlaySoundEffect("se_button1");
        string url = "http://promo.example/pr/promotion.html";
        Application.OpenURL(url);
    }

    public void ButtonClickForReview()
    {
        PlaySoundEffect("se_button1");
        string url = "https://play.google.com/store/apps/details?id=com.example.escape2d4";
        Application.OpenURL(url);
    }

    public void ButtonClickForMoreApps()
    {
        PlaySoundEffect("se_button1");
        string url = "https://play.google.com/store/apps/developer?id=Example+Studio";
        Application.OpenURL(url);
    }


    /// <summary>
    /// Builds the share text in Japanese or English with the store link and hashtags, and opens the
    /// share sheet with no image. It also clears pushForButtonAction.
    /// </summary>
    public void ButtonClickForShare()
    {
        PlaySoundEffect("se_button1");
        string url = "https://play.google.com/store/apps/details?id=com.example.escape2d4";
        if (Application.systemLanguage.ToString() == "Japanese")
        {
            AndroidSocialGate.StartShareIntent("アプリをシェアする", "閉ざされた倉庫から逃げ出そう！『脱出ゲーム 閉ざされた倉庫～サイコなゲームに巻き込まれた～』\n"+ url + "\n#脱出ゲーム #倉庫 #脱出 #拡散希望", string.Empty);
        }
        else
        {
            AndroidSocialGate.StartShareIntent("App Share", "Let's escape from the Closed Warehouse!『Escape Game - Closed Warehouse』\n" + url + "\n#EscapeGame #Escape", string.Empty);
        }

        pushForButtonAction = false;
    }

    /// <summary>
    /// Coroutine that yields until the WWW request for the image path finishes. It then writes the
    /// bytes to shareimage.png under the temporary cache path, shares the text, link and file, and
    /// disposes the request. Each run overwrites the same file.
    /// </summary>
    private IEnumerator Share(string text, string url, string streamAssetsImagePath)
    {
        WWW www = new WWW(streamAssetsImagePath);
        yield return www;

        string imagePath = Application.temporaryCachePath + "/shareimage.png";
        File.WriteAllBytes(imagePath, www.bytes);
        SocialConnector.SocialConnector.Share(text, url, imagePath);
        www.Dispose();
    }


}
