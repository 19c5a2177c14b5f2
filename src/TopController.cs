/*
 * Drives the title screen: the sound toggle, the save check, the start and reset flow, the quit
 * dialog and share links. Awake sets the music volume and sound button image from the "SOUND"
 * preference and writes first-run defaults. Start loads the save and records whether it holds
 * data. The start, continue and reset buttons close the curtain and set curtainCountdown, and
 * Update loads the "Game" scene once that countdown runs out. The "SOUND" flag is inverted: false
 * means sound is on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SaveGameFree;
using SocialConnector;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;

public class TopController : MonoBehaviour
{
    [SerializeField]
    public GameObject soundButton;

    Animation curtain;
    public GameObject finishDialog;
    public GameObject initDialog;

    private SaveData saveData;
    private bool saveExist = false;
    private float curtainCountdown = 1f;

    /// <summary>
    /// Plays a sound effect only while the "SOUND" flag is false, which is the sound-on state.
    /// </summary>
    private void PlaySoundEffect(string key)
    {
        if (PlayerPrefsX.GetBool("SOUND") == false)
        {
            SeManager.Instance.PlayImmediately(key);
        }
    }

    /// <summary>
    /// These are empty handlers that give the save events targets to add and remove.
    /// </summary>
    private void Saver_OnLoaded(object obj)
    {
    }

    private void Saver_OnSaved(object obj)
    {
    }

    // The save events are static, so a destroyed title lets go of its handlers.
    private void OnDestroy()
    {
        Saver.OnSaved -= Saver_OnSaved;
        Saver.OnLoaded -= Saver_OnLoaded;
    }

    private void LoadProcess()
    {
        // セーブロードイベント登録
        Saver.OnSaved += Saver_OnSaved;
        Saver.OnLoaded += Saver_OnLoaded;

        // JSON形式で、オブジェクトをセーブ＆ロード設定
        Saver.Initialize(FormatType.JSON);

        // セーブデータのロード
        saveData = Saver.Load<SaveData>("SAVE_V1.0.0");

        // A save counts as existing only when one loads and its serialized bool data is not the
        // empty string. This flag decides between the reset dialog and a direct start.
        if (saveData == null || saveData.serizlizedGameBoolDatas.Equals(string.Empty))
        {
            saveExist = false;
        }
        else
        {
            saveExist = true;
        }
    }

    private void Awake()
    {
        curtain = GameObject.Find("Curtain").GetComponent<Animation>();

        PlaySoundEffect("se_curtain");
        BgmManager.Instance.PlayImmediately("bgm_main");

        if (PlayerPrefsX.GetBool("SOUND") == false)
        {
            // Music plays at 0.3 volume when sound is on and is muted to 0 otherwise.
            // ButtonClickForSound uses the same two values.
            BgmManager.Instance.CurrentAudioSource.volume = 0.3f;
        }
        else
        {
            BgmManager.Instance.CurrentAudioSource.volume = 0f;
        }

        //サウンドボタンの状態をファイルから読み、状態把握してボタン表示を変える
        var imageSoundButton = soundButton.GetComponent<Image>();

        if (PlayerPrefsX.GetBool("SOUND") == false)
        {
            Texture2D texture = Resources.Load("Sprite/bt_sound_on") as Texture2D;
            // The sprite is built from the whole texture with its pivot at the bottom-left corner.
            imageSoundButton.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        }
        else
        {
            Texture2D texture = Resources.Load("Sprite/bt_sound_off") as Texture2D;
            imageSoundButton.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        }

        #region 初期化
        // 初回起動フラグがなければ行う
        if (PlayerPrefsX.GetBool("V1.0.0") == false)
        {
            // ハイスコアを0にする
            PlayerPrefs.SetInt("CFIAS", 0);

            // 初回起動フラグを立てる
            PlayerPrefsX.SetBool("V1.0.0", true);

            // サウンド状態を保存する
            PlayerPrefs.Save();
        }
        #endregion
    }

    private void Start()
    {
        LoadProcess();
    }

    private void Update()
    {
        //スマートフォン
        //装置がAndroidの場合
        if (Application.platform == RuntimePlatform.Android)
        {
            //物理キーのバックキーが押されたら終了ダイアログ表示
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // The back key opens the quit dialog and returns, so the curtain countdown does
                // not advance on that frame.
                ButtonClickForFinish();
                return;
            }
        }

        // curtainCountdown is 1 at rest, above the 0.1 gate, so the countdown runs only after a button sets it
        // to 0.1. Falling 0.1 per second, it reaches 0 after about one second.
        if (curtainCountdown <= 0.1f)
        {
            //時間をカウントダウン
            curtainCountdown -= 0.1f * Time.deltaTime;
        }

        //スタートボタン押下後カーテンが完全に閉じたら本編開始
        if (curtainCountdown <= 0f)
        {
            // Resetting to 1 closes the countdown gate again, so the scene load is requested only
            // once. Objects kept across scenes are destroyed before the Game scene loads, and
            // unused assets are released afterwards.
            curtainCountdown = 1f;
            DontDestroyObjectManager.DestroyAll();
            SceneManager.LoadScene("Game");
            Resources.UnloadUnusedAssets();
        }
    }

    public void ButtonClickForStart()
    {
        if (saveExist == true)
        {
            // The child Container/ConstInitLabel must exist under initDialog, or GetComponent on
            // the null result throws.
            var initLabel = initDialog.transform.Find("Container/ConstInitLabel").GetComponent<Text>();

            if (Application.systemLanguage.ToString() == "Japanese")
            {
                initLabel.text = "セーブデータを削除して\n最初からやり直しますか？";
            }
            else
            {
                initLabel.text = "Would you like to delete the save data and start over from the beginning?";
            }

            // Starting over is confirmed only through this dialog. ButtonClickForInitOk does the
            // reset, and ButtonClickForInitCancel just hides it.
            initDialog.SetActive(true);
        }
        else
        {
            // Without a save there is nothing to lose, so the curtain closes at once. The 0.1
            // value opens Update's countdown gate.
            curtain.Play("CurtainClosure");
            //変数つくるのめんどくさいのでとりあえず
            curtainCountdown = 0.1f;
            PlaySoundEffect("se_button1");
            PlaySoundEffect("se_curtain");
        }
    }

    public void ButtonClickForContinue()
    {
        // Continue keeps the save data and runs the same curtain sequence as a fresh start.
        curtain.Play("CurtainClosure");
        //変数つくるのめんどくさいのでとりあえず
        curtainCountdown = 0.1f;
        PlaySoundEffect("se_button1");
        PlaySoundEffect("se_curtain");
    }


    public void ButtonClickForReview()
    {
        PlaySoundEffect("se_button1");
        var storeUrl = string.Empty;

        #region ストア商品リンク
        storeUrl = "https://play.google.com/store/apps/details?id=com.sytavio.escape2d4";
        #endregion

        // Opens the fixed store URL through the platform.
        Application.OpenURL(storeUrl);

    }

    public void ButtonClickForReport()
    {
        PlaySoundEffect("se_button1");
        Mailer.OpenMailer();
    }

    public void ButtonClickForSound()
    {
        //サウンドボタンの状態をファイルから読み、ONの状態ならOFFに変更する、またはその逆
        var imageSoundButton = soundButton.GetComponent<Image>();

        //サウンドファイルがONであればOFFにする
        if (PlayerPrefsX.GetBool("SOUND") == false)
        {

            // Turning sound off mutes the music, shows the off sprite and stores true. It saves
            // immediately so the choice survives a restart.
            BgmManager.Instance.CurrentAudioSource.volume = 0f;

            Texture2D texture = Resources.Load("Sprite/bt_sound_off") as Texture2D;
            imageSoundButton.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            //ファイル内容をOFFに変更する
            PlayerPrefsX.SetBool("SOUND", true);
            // サウンド状態を保存する
            PlayerPrefs.Save();
        }
        else
        {
            // Turning sound back on restores the 0.3 music volume and stores false.
            BgmManager.Instance.CurrentAudioSource.volume = 0.3f;
            PlaySoundEffect("se_button1");
            Texture2D texture = Resources.Load("Sprite/bt_sound_on") as Texture2D;
            imageSoundButton.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            //ファイル内容をONに変更する
            PlayerPrefsX.SetBool("SOUND", false);
            // サウンド状態を保存する
            PlayerPrefs.Save();
        }
    }

    public void ButtonClickForFinish()
    {

        // The child Container/ConstFinishLabel must exist under finishDialog, or GetComponent on
        // the null result throws.
        var finishLabel = finishDialog.transform.Find("Container/ConstFinishLabel").GetComponent<Text>();

        if (Application.systemLanguage.ToString() == "Japanese")
        {
            finishLabel.text = "アプリを終了しますか？";
        }
        else
        {
            finishLabel.text = "Do you want to finish?";
        }

        finishDialog.SetActive(true);
    }

    public void ButtonClickForFinishOk()
    {
        // Application.Quit ends the player; in the editor it does nothing.
        Application.Quit();
    }

    public void ButtonClickForFinishCancel()
    {
        finishDialog.SetActive(false);
    }


    public void ButtonClickForInitOk()
    {
        // Hides the dialog, wipes and saves the progress, then runs the same curtain sequence as a
        // normal start.
        initDialog.SetActive(false);

        AllInitProcess();

        curtain.Play("CurtainClosure");
        //変数つくるのめんどくさいのでとりあえず
        curtainCountdown = 0.1f;

        PlaySoundEffect("se_button1");
        PlaySoundEffect("se_curtain");
    }

    public void ButtonClickForInitCancel()
    {
        initDialog.SetActive(false);
    }

    private void AllInitProcess()
    {
        // ButtonClickForStart opens the reset dialog only when saveExist is true, which requires
        // saveData to have loaded, so saveData is non-null here.
        saveData.itemDatas.Clear();
        saveData.roomManagerItem = new RoomManagerItem();
        saveData.gameBoolDatas.Clear();
        saveData.gameIntDatas.Clear();
        saveData.hintDatas.Clear();
        saveData.saved = false;

        SaveProcess();
    }
    public void SaveProcess()
    {
        // The bool and int dictionaries are flattened to strings with SaveDict before saving.
        // LoadProcess later tests the bool string to decide whether a save exists.
        if (saveData != null)
        {
            // ゲーム内Boolデータをセーブ用づくり
            var serializedBoolDict = saveData.gameBoolDatas.SaveDict();
            saveData.serizlizedGameBoolDatas = serializedBoolDict;

            // ゲーム内Intデータをセーブ用づくり
            var serializedIntDict = saveData.gameIntDatas.SaveDict();
            saveData.serizlizedGameIntDatas = serializedIntDict;

            // ゲームデータセーブ
            Saver.Save(saveData, "SAVE_V1.0.0");
        }
    }
    public void ButtonClickForShare()
    {
        var storeUrl = string.Empty;

        PlaySoundEffect("se_button1");

        #region ストア商品リンク
        storeUrl = "https://play.google.com/store/apps/details?id=com.sytavio.escape2d4";
        #endregion

        // The share title and text follow the system language, with English for every language
        // except Japanese. The store URL sits on its own line between the message and the
        // hashtags.
        if (Application.systemLanguage.ToString() == "Japanese")
        {
            //こちらを使う
            AndroidSocialGate.StartShareIntent(
                    "アプリをシェアする",
                    "閉ざされた倉庫から逃げ出そう！『脱出ゲーム 閉ざされた倉庫～サイコなゲームに巻き込まれた～』\n" + storeUrl + "\n#脱出ゲーム #倉庫 #脱出 #拡散希望",
                    ""
                );
        }
        else
        {
            //こちらを使う
            AndroidSocialGate.StartShareIntent(
                    "App Share",
                    "Let's escape from the Closed Warehouse!『Escape Game - Closed Warehouse』\n" + storeUrl + "\n#EscapeGame #Escape",
                    ""
                );
        }
    }

    /// <summary>
    /// Waits for the image at the given path to load and copies it to the temporary cache as
    /// shareimage.png, overwriting any earlier copy. It then hands that file path to the share
    /// call.
    /// </summary>
    IEnumerator Share(string text, string url, string streamAssetsImagePath)
    {
        var www = new WWW(streamAssetsImagePath);
        yield return www;

        // アプリ外のディレクトリにファイルを書き日す
        string imagePath = Application.temporaryCachePath + "/shareimage.png";
        File.WriteAllBytes(imagePath, www.bytes);

        SocialConnector.SocialConnector.Share(text, url, imagePath);
        www.Dispose();
    }
}
