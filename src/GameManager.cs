/*
 * Runs the escape game's scene as a singleton MonoBehaviour that also receives gestures. Awake
 * caches the camera and curtain, sets the sound-button sprites from the stored sound preference
 * and loads saved data; Start then begins the background music and creates the top and bottom
 * Google Mobile Ads banners. Every tap goes through OnGestureDown, which plays a tap particle and
 * returns early while touch is restricted, a full-screen dialog is open or a UI collider is hit.
 * Otherwise it picks one physics layer from whichever popup is open and passes each TouchEvent
 * found there to CheckAndGoTouchEvent. Key events and the story open/close pair read and write
 * string-keyed flags in saveData.gameBoolDatas, queue message popups and hide or restore the
 * header, footer and banners, which RefreshAdView re-decides from the active dialogs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public partial class GameManager
    : SingletonMonoBehaviour<GameManager>, InputGesture
{
    public bool DebugAllInit = false;
    /// <summary>
    /// When true, Awake disables the interstitial component, and Start and RefreshAdView hide every
    /// banner and deactivate all three ad areas instead of choosing which to show.
    /// </summary>
    public bool DebugMode = false;
    /// <summary>
    /// Checked in Start after the sound preference is applied, so it forces the music volume to 0
    /// even when sound is on.
    /// </summary>
    public bool DebugSoundOff = false;
    //カーテン用のAnimation
    private Animation curtain;

    /// <summary>
    /// Scene objects assigned in the Inspector; the activeInHierarchy state of topView,
    /// StoryDialog, EndingDialog, MenuDialog, HintDialog and the three popup dialogs decides both
    /// tap handling in OnGestureDown and banner layout in RefreshAdView.
    /// </summary>
    public GameObject HeaderArea = null;
    public GameObject FooterArea = null;
    public GameObject popupBackground = null;
    public GameObject popupDialog1 = null;
    public GameObject MessageArea = null;
    public GameObject CloseButton = null;
    public GameObject popupDialog2 = null;
    public GameObject popupDialog3 = null;
    public GameObject fadeDialog1 = null;
    public GameObject soundButtonForMenu = null;
    public GameObject topView = null;
    public GameObject finishDialog = null;
    public GameObject initDialog = null;
    public GameObject EndingDialog = null;
    public GameObject StoryDialog = null;
    public GameObject MenuDialog = null;
    public GameObject HintDialog = null;
    public Text RoomNameText = null;

    /// <summary>
    /// Its Image alpha is set to 0 or 1 by the OnChangedScroll handlers, which hides or shows the
    /// arrow without deactivating the object.
    /// </summary>
    public GameObject arrowLeft = null;

    public GameObject arrowRight = null;

    public GameObject soundButton = null;

    public RectTransform headerScrollContent = null;

    /// <summary>
    /// Cached from Camera.main in Awake; converts tap positions to world points for the Physics2D
    /// overlap queries.
    /// </summary>
    private Camera mainCamera = null;

    /// <summary>
    /// Used only to place the tap particle, so the effect follows its own camera's projection
    /// instead of the main camera's.
    /// </summary>
    public Camera effectCamera = null;

    public const int INDEX_FOR_VIEW_SELECT_BUTTON1 = 1;
    public const int INDEX_FOR_VIEW_SELECT_BUTTON2 = 2;

    private int selectButtonIndexForPopup = 0;
    private float timeForButtonAction = 1.0f;

    private bool pushForButtonAction = false;

    /// <summary>
    /// Holds the save state; gameBoolDatas is keyed by event-flag strings such as "ke001", and each
    /// key event checks its flag first so it acts once per save.
    /// </summary>
    public SaveGameFree.SaveData saveData = null;


    //カーテン
    private bool readyCurtainFlag = true;
    /// <summary>
    /// Set to 0.5 at the end of Awake, overriding this initial 1.0.
    /// </summary>
    private float timeForStart = 1.0f;

    private bool fadeAnimation = false;

    public GameObject LeftButton;
    public GameObject BackButton;
    public GameObject RightButton;

    private int lastSelectedItemIndex = 0;
    private int selectedItemIndex = -1;
    private bool selectedItemFlag = false;
    private bool chainSelectedItemFlag = false;

    public RectTransform content;

    /// <summary>
    /// The item the player currently has selected; CallKeyEvent001 compares its keyId with
    /// "item006" and does nothing unless it is non-null.
    /// </summary>
    private SaveGameFree.KeyItem currentSelectedItem;
    private SaveGameFree.KeyItem currentItemInPopup;

    /// <summary>
    /// CallKeyEvent001 reads the names of this transform, its parent and its great-grandparent and
    /// fades it out, so it must be set, with three ancestor levels, before that event runs.
    /// </summary>
    private Transform linkedBackgroundObjectForPopup = null;
    private Transform linkedBackgroundItemForPopup = null;

    /// <summary>
    /// Set in OnGestureDown to each hit collider's TouchEvent just before CheckAndGoTouchEvent is
    /// called for it.
    /// </summary>
    private TouchEvent currentTouchEvent = null;
    private int currentTouchEventIndex = -1;

    /// <summary>
    /// When true, OnGestureDown calls SaveProcess(false) after any tap that found at least one
    /// collider on the chosen layer, whether or not a TouchEvent handled it.
    /// </summary>
    public bool AutoSave = true;

    /// <summary>
    /// While true, OnGestureDown stops after the message-popup checks and dispatches no touch
    /// events.
    /// </summary>
    private bool gettingItemFlag = false;

    public float timeForDisplayInterAd = 1.0f;

    /// <summary>
    /// The last element is treated as the foreground popup; RemoveMessageOnlyItemInForegroundPopup
    /// looks only at that element.
    /// </summary>
    public List<PopupItem> popupItems = new List<PopupItem>();
    public List<ActionItem> actionItems = new List<ActionItem>();

    /// <summary>
    /// Set on each gesture-down from the message-dismiss check and cleared again in OnGestureUp.
    /// </summary>
    private bool gestureDownAndRemoveMessagePopupFlag = false;

    public GameObject InterAdArea = null;

    public GameObject HeaderAdArea = null;
    public GameObject FooterAdArea = null;
    public GameObject MenuAdArea = null;

    /// <summary>
    /// Record whether each banner has been shown; the Hide calls in Start and RefreshAdView run
    /// only when the matching flag is true, so a banner never shown is never hidden.
    /// </summary>
    private bool HeaderAdBootFlag = false;
    private bool FooterAdAreaBootFlag = false;
    private bool MenuAdAreaBootFlag = false;

    /// <summary>
    /// The parts atlas supplies the sound-button sprites and the background atlas supplies story
    /// images; sprites are fetched by name with GetSprite.
    /// </summary>
    [SerializeField]
    private SpriteAtlas spriteAtlasItem = null;

    [SerializeField]
    private SpriteAtlas spriteAtlasObject = null;

    [SerializeField]
    private SpriteAtlas spriteAtlasBackground = null;

    [SerializeField]
    private SpriteAtlas spriteAtlasParts = null;

    //エフェクト
    [SerializeField]
    private ParticleSystem tapEffect = null;

    [SerializeField]
    private ParticleSystem newItemEffect = null;

    /// <summary>
    /// Starts true, so taps only play the tap effect until it is cleared; StartProcess ends with
    /// ReleaseTouch.
    /// </summary>
    private bool restrictTouchFlag = true;

    private bool spaceFlag = false;

    private float spaceTime = 0.0f;
    private float spaceLimitTime = 0.3f;

    /// <summary>
    /// Fixed buffer for OverlapPointNonAlloc: at most five colliders are returned per query, any
    /// beyond that are dropped, and the second query in OnGestureDown overwrites what the UI query
    /// stored.
    /// </summary>
    Collider2D[] hit2DArray = new Collider2D[5];

    private bool removeActionFromRefreshPopup = false;

    //バナー広告（Admob SDK用）
    private GoogleMobileAds.Api.BannerView bannerView1 = null;
    /// <summary>
    /// Created in Start with bannerView1 at the top and bannerView2 at the bottom; RefreshAdView
    /// loads a new request into both before choosing which to show.
    /// </summary>
    private GoogleMobileAds.Api.BannerView bannerView2 = null;

    /// <summary>
    /// Uses the absolute scroll position, so -7 and 7 behave alike: 0 hides the left arrow and
    /// shows the right, 15 or more shows the left and hides the right, and any value in between,
    /// such as 7, shows both.
    /// </summary>
    public void OnChangedScrollByScroll(int position)
    {
        int pos = Mathf.Abs(position);
        if (pos <= 0)
        {
            arrowLeft.transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            arrowRight.transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        else if (pos >= 15)
        {
            arrowLeft.transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            arrowRight.transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }
        else
        {
            arrowLeft.transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            arrowRight.transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// Applies the same arrow rule: position 0 gives an invisible left arrow, 15 or more an
    /// invisible right arrow, and anything in between both arrows visible.
    /// </summary>
    public void OnChangedScrollByGetItem(int position)
    {
        int pos = Mathf.Abs(position);
        if (pos <= 0)
        {
            arrowLeft.transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            arrowRight.transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        else if (pos >= 15)
        {
            arrowLeft.transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            arrowRight.transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }
        else
        {
            arrowLeft.transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            arrowRight.transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }

    void Saver_OnLoaded(object obj)
    {
    }

    void Saver_OnSaved(object obj)
    {
    }

    #region 多言語対応用テキスト

     /// <summary>
     /// Maps the exact Japanese item names to indices 0 through 20 (21 entries); a name spelled
     /// differently is not found, and a repeated key would throw when the static initializer runs.
     /// </summary>
     static Dictionary<string, int> itemNameIndexes = new Dictionary<string, int>()
    {
        {"剪刀", 0},
        {"画板", 1},
        {"鉛筆", 2},
        {"破れた写真", 3},
        {"写真", 4},
        {"履き潰れた靴", 5},
        {"テストの正解の書かれた紙", 6},
        {"ペン", 7},
        {"先輩のロッカーのカギ", 8},
        {"美術室のカギ", 9},
        {"ラジオ", 10},
        {"音楽室のカギ", 11},
        {"太鼓ばち", 12},
        {"龍の書籍", 13},
        {"木彫りの龍", 14},
        {"時計", 15},
        {"クモ", 16},
        {"チェーンブレード", 17},
        {"ノコギリ", 18},
        {"バット", 19},
        {"部室のカギ", 20},
    };

     /// <summary>
     /// Maps the exact Japanese object names to indices 0 through 12 (13 entries); this dictionary
     /// is separate from the item one, so "ラジオ" is 2 here and 10 there.
     /// </summary>
     static Dictionary<string, int> objectNameIndexes = new Dictionary<string, int>()
    {
        {"キャビネット", 0},
        {"釘のデスク", 1},
        {"ラジオ", 2},
        {"電子ロック", 3},
        {"壊れた人形", 4},
        {"バラバラの時計", 5},
        {"演台のひきだし", 6},
        {"物置小屋の扉", 7},
        {"倉庫の扉", 8},
        {"釘刺しチェーン", 9},
        {"自作兵器", 10},
        {"木箱", 11},
        {"倉庫の金庫", 12}
    };

    #endregion 多言語対応用テキスト

    public override void Awake()
    {
        // In debug mode the interstitial component is disabled before anything else; a missing
        // component is tolerated by the null check.
        if (DebugMode == true)
        {
            InterstitialAdZucks interstitialAd = InterAdArea.GetComponent<InterstitialAdZucks>();
            if (interstitialAd != null) interstitialAd.enabled = false;
        }

        // Camera.main must exist at this point, because OnGestureDown uses the cached value
        // without a null check.
        mainCamera = Camera.main;

        // GameObject.Find only returns active objects, so an inactive or missing "Curtain" gives
        // null and GetComponent then throws a NullReferenceException.
        curtain = GameObject.Find("Curtain").GetComponent<Animation>();

        if (topView != null)
        {
            topView.SetActive(true);
        }

        var gridLayoutGroupCompo = content.GetComponent<GridLayoutGroup>();

        Image soundButtonImage4Menu = soundButtonForMenu.GetComponent<Image>();

        Image soundButtonImage4 = soundButton.GetComponent<Image>();

        // A stored "SOUND" value of true means muted: false shows bt_sound_on on both buttons, and
        // true shows bt_sound_off.
        if (!PlayerPrefsX.GetBool("SOUND"))
        {
            soundButtonImage4Menu.sprite = spriteAtlasParts.GetSprite("bt_sound_on");
            soundButtonImage4.sprite = spriteAtlasParts.GetSprite("bt_sound_on");
        }
        else
        {
            soundButtonImage4Menu.sprite = spriteAtlasParts.GetSprite("bt_sound_off");
            soundButtonImage4.sprite = spriteAtlasParts.GetSprite("bt_sound_off");
        }

        // One-time step on a device lacking this flag: resets the "CFIAS" integer to 0, sets the
        // flag and calls PlayerPrefs.Save so both persist even if the app exits before Unity saves
        // prefs.
        if (!PlayerPrefsX.GetBool("V1.0.0"))
        {
            PlayerPrefs.SetInt("CFIAS", 0);
            PlayerPrefsX.SetBool("V1.0.0", true);
            PlayerPrefs.Save();
        }

        //カーテンの音再生
        PlaySoundEffect("se_curtain");

        #region LoadData

        // Save data is loaded before Start, which runs after every Awake, so the later touch and
        // event code can read saveData.
        LoadProcess();

        #endregion

        timeForStart = 0.5f;
    }

    /// <summary>
    /// Starts the music and only then sets its volume, so the sound preference applies from the
    /// first frame; DebugSoundOff is checked last and wins over the preference.
    /// </summary>
    private void Start()
    {
        //BGM再生
        BgmManager.Instance.PlayImmediately("bgm_main");

        if (!PlayerPrefsX.GetBool("SOUND"))
        {
            BgmManager.Instance.CurrentAudioSource.volume = 1.0f;
        }
        else
        {
            BgmManager.Instance.CurrentAudioSource.volume = 0.0f;
        }

        if (DebugSoundOff)
        {
            BgmManager.Instance.CurrentAudioSource.volume = 0;
        }

        //バナー広告（Admob SDK用）
        bannerView1 = new GoogleMobileAds.Api.BannerView("YOUR_HEADER_BANNER_AD_UNIT_ID", GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Top);
        bannerView2 = new GoogleMobileAds.Api.BannerView("YOUR_FOOTER_BANNER_AD_UNIT_ID", GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Bottom);

        // Top表示
        GoogleMobileAds.Api.AdRequest request1 = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        // Each banner gets a freshly built request; the same load-and-show sequence is repeated in
        // RefreshAdView.
        this.bannerView1.LoadAd(request1);

        // Bottom表示
        GoogleMobileAds.Api.AdRequest request2 = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        this.bannerView2.LoadAd(request2);

        // GetComponent returns null if the menu ad area has no banner component; the debug branch
        // checks for null before disabling it.
        ZucksBanner zucksBanner = MenuAdArea.GetComponent<ZucksBanner>();

        if (DebugMode == true)
        {
            //Admobバナー非表示にする
            if (bannerView1 != null)
            {
                bannerView1.Hide();
            }

            //Admobバナー非表示にする
            if (bannerView2 != null)
            {
                bannerView2.Hide();
            }

            //Zucksバナー非表示にする
            if (zucksBanner != null)
            {
                zucksBanner.enabled = false;
            }

            HeaderAdArea.SetActive(false);
            FooterAdArea.SetActive(false);
            MenuAdArea.SetActive(false);
        }
        else
        {
            // Normal start: header banner shown, footer banner hidden and the menu banner
            // component disabled. FooterAdAreaBootFlag and MenuAdAreaBootFlag are still false
            // here, so the later Hide calls in this branch are skipped.
            bannerView1.Show();
            bannerView2.Hide();

            //Zucksバナー非表示にする
            zucksBanner.enabled = false;

            //Top表示
            if (bannerView1 != null)
            {
                bannerView1.Show();
                HeaderAdBootFlag = true;
            }

            if (bannerView2 != null)
            {
                if (FooterAdAreaBootFlag == true)
                {
                    bannerView2.Hide();
                }
            }

            //バナー広告を非表示
            if (zucksBanner != null)
            {
                if (MenuAdAreaBootFlag == true)
                {
                    zucksBanner.Hide();
                }
            }
        }
    }

    /// <summary>
    /// Reloads both banners, then shows them by precedence: story or ending open hides every banner
    /// already shown; otherwise the top view shows the header only, the hint dialog the footer only
    /// and the menu dialog the menu banner only; with all dialogs closed header and footer both
    /// show. If none of these cases matches, visibility is left as it was.
    /// </summary>
    private void RefreshAdView()
    {
        // Top表示
        GoogleMobileAds.Api.AdRequest request1 = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        this.bannerView1.LoadAd(request1);

        // Bottom表示
        GoogleMobileAds.Api.AdRequest request2 = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        this.bannerView2.LoadAd(request2);

        ZucksBanner zucksBanner = MenuAdArea.GetComponent<ZucksBanner>();

        if (DebugMode == true)
        {
            //Admobバナー非表示にする
            if (bannerView1 != null)
            {
                bannerView1.Hide();
            }

            //Admobバナー非表示にする
            if (bannerView2 != null)
            {
                bannerView2.Hide();
            }

            //Zucksバナー非表示にする
            if (zucksBanner != null)
            {
                zucksBanner.enabled = false;
            }

            HeaderAdArea.SetActive(false);
            FooterAdArea.SetActive(false);
            MenuAdArea.SetActive(false);
        }
        else
        {
            // The header banner is shown before the checks below; the story/ending branch can hide
            // it again within the same call.
            bannerView1.Show();

            // Set when either the story or the ending dialog is active, which overrides every
            // other dialog when choosing banners.
            bool storyOrEndingOpen = false;

            if (StoryDialog != null)
            {
                if (StoryDialog.activeInHierarchy)
                {
                    storyOrEndingOpen = true;
                }
            }

            if (EndingDialog != null)
            {
                if (EndingDialog.activeInHierarchy)
                {
                    storyOrEndingOpen = true;
                }
            }

            if (storyOrEndingOpen == false)
            {
                // The top view is checked first, so if it and the hint dialog are both active only
                // the header banner is shown.
                if ((topView != null) && (topView.activeInHierarchy))
                {
                    //Top表示
                    if (bannerView1 != null)
                    {
                        bannerView1.Show();
                        HeaderAdBootFlag = true;
                    }

                    if (bannerView2 != null)
                    {
                        if (FooterAdAreaBootFlag == true)
                        {
                            bannerView2.Hide();
                        }
                    }

                    //バナー広告を非表示
                    if (zucksBanner != null)
                    {
                        if (MenuAdAreaBootFlag == true)
                        {
                            zucksBanner.Hide();
                        }
                    }
                }
                else if ((HintDialog != null) && (HintDialog.activeInHierarchy))
                {
                    // Hint dialog case: the header is hidden only if it was shown before, and the
                    // footer is shown and marked as shown.
                    if (bannerView1 != null)
                    {
                        if (HeaderAdBootFlag == true)
                        {
                            bannerView1.Hide();
                        }
                    }

                    //Bottom表示
                    if (bannerView2 != null)
                    {
                        bannerView2.Show();
                        FooterAdAreaBootFlag = true;
                    }

                    //バナー広告を非表示
                    if (zucksBanner != null)
                    {
                        if (MenuAdAreaBootFlag == true)
                        {
                            zucksBanner.Hide();
                        }
                    }
                }
                else if ((MenuDialog != null) && (MenuDialog.activeInHierarchy))
                {
                    // Menu dialog case: both Google banners are hidden if shown before, and only
                    // the menu banner is shown.
                    if (bannerView1 != null)
                    {
                        if (HeaderAdBootFlag == true)
                        {
                            bannerView1.Hide();
                        }
                    }

                    if (bannerView2 != null)
                    {
                        if (FooterAdAreaBootFlag == true)
                        {
                            bannerView2.Hide();
                        }
                    }

                    //バナー広告を表示
                    if (zucksBanner != null)
                    {
                        zucksBanner.Show();
                        MenuAdAreaBootFlag = true;
                    }
                }
                else if ((topView != null) &&
                    (topView.activeInHierarchy == false) &&
                    (HintDialog != null) &&
                    (HintDialog.activeInHierarchy == false) &&
                    (MenuDialog != null) &&
                    (MenuDialog.activeInHierarchy == false) &&
                    (StoryDialog != null) &&
                    (StoryDialog.activeInHierarchy == false) &&
                    (EndingDialog != null) &&
                    (EndingDialog.activeInHierarchy == false)
                    )
                {
                    //Top表示
                    if (bannerView1 != null)
                    {
                        // Reached only when all five dialog fields are assigned and inactive; if
                        // any of them is null, no branch runs and banner visibility stays
                        // unchanged.
                        bannerView1.Show();
                        HeaderAdBootFlag = true;
                    }

                    //Bottom表示
                    if (bannerView2 != null)
                    {
                        bannerView2.Show();
                        FooterAdAreaBootFlag = true;
                    }

                    //バナー広告を非表示
                    if (zucksBanner != null)
                    {
                        if (MenuAdAreaBootFlag == true)
                        {
                            zucksBanner.Hide();
                        }
                    }
                }
            }
            else
            {
                // Story or ending open: every banner that was ever shown is hidden, which leaves
                // nothing over the full-screen dialog.
                if (bannerView1 != null)
                {
                    if (HeaderAdBootFlag == true)
                    {
                        bannerView1.Hide();
                    }
                }

                if (bannerView2 != null)
                {
                    if (FooterAdAreaBootFlag == true)
                    {
                        bannerView2.Hide();
                    }
                }

                //バナー広告を非表示
                if (zucksBanner != null)
                {
                    if (MenuAdAreaBootFlag == true)
                    {
                        zucksBanner.Hide();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears every save collection, replaces the room state with a new RoomManagerItem and empties
    /// both serialized strings. saved is set to false before SaveProcess(true) is called, so the
    /// reset state is what gets written.
    /// </summary>
    private void AllInitProcess()
    {
        saveData.itemDatas.Clear();
        saveData.roomManagerItem = new SaveGameFree.RoomManagerItem();
        saveData.gameBoolDatas.Clear();
        saveData.gameIntDatas.Clear();
        saveData.hintDatas.Clear();
        saveData.serizlizedGameBoolDatas = string.Empty;
        saveData.serizlizedGameIntDatas = string.Empty;

        //セーブ状態を不正常（データ未保存）に変更
        saveData.saved = false;

        SaveProcess(true);
    }

    /// <summary>
    /// Does nothing when StoryDialog is unassigned. Otherwise it hides the header, footer, ad areas
    /// and move buttons, fades out, and loads the scenario and background before InitAndStart. The
    /// dialog is activated last, so it appears already set up.
    /// </summary>
    private void DisplayStory(string storyId, string backgroundImageId)
    {
        if (StoryDialog != null)
        {

            //ヘッダ非表示
            HeaderArea.SetActive(false);
            //フッタ非表示
            FooterArea.SetActive(false);

            CloseAllAdView();

            //ヘッダ非表示
            HeaderAdArea.SetActive(false);
            //フッタ非表示
            FooterAdArea.SetActive(false);

            //移動ボタン非表示
            CloseAllMoveButtons();

            StartFadeAnimation(FadeAnimation.FADE_OUT_IM);

            StoryController storyController = StoryDialog.transform.Find("Container/StoryItems/Text").GetComponent<StoryController>();
            // The scenario list is assigned before InitAndStart is called below, so the controller
            // starts with this story's lines.
            storyController.scenarioList = StoryItems.GetStoryListFromId(storyId);

            Image storyImage = StoryDialog.transform.Find("Container/Background/Image").GetComponent<Image>();
            storyImage.sprite = spriteAtlasBackground.GetSprite(backgroundImageId);
            // SpriteAtlas.GetSprite returns a copy whose name carries a "(Clone)" suffix, so the
            // name is reset to the plain id for any code that reads sprite names.
            storyImage.sprite.name = backgroundImageId;

            storyController.InitAndStart(storyId);

            StoryDialog.SetActive(true);
        }
    }

    /// <summary>
    /// "story002" goes on to the ending dialog and keeps the header, footer and ads hidden; any
    /// other id restores them. RefreshAdView runs after StoryDialog is deactivated, so an open
    /// ending still hides every banner shown before. A null storyId throws on Equals.
    /// </summary>
    public void ClosePopupDialogStory(string storyId)
    {
        if (storyId.Equals("story002"))
        {
            EndingDialog.SetActive(true);
        }
        else
        {
            //ヘッダ表示
            HeaderArea.SetActive(true);
            //フッタ表示
            FooterArea.SetActive(true);
            //ヘッダ表示
            HeaderAdArea.SetActive(true);
            //フッタ表示
            FooterAdArea.SetActive(true);
        }

        StoryDialog.SetActive(false);

        StartFadeAnimation(FadeAnimation.FADE_IN_SL);

        RefreshAdView();
    }

    #region Touch Event List

    //ゲームスタート（初回起動のみ）
    private void StartProcess()
    {
        // First run of a save, when "keop1" is unset: shows story001 over bg_game01_01 and writes
        // starting values for several event flags, so later checks find explicit true or false
        // entries.
        if (!saveData.gameBoolDatas.TryGetValueEx("keop1", false))
        {
            DisplayStory("story001", "bg_game01_01");
            saveData.gameBoolDatas.AddOrReplace("keop1", true);

            saveData.gameBoolDatas.AddOrReplace("ke005S", true);
            saveData.gameBoolDatas.AddOrReplace("ke007", false);
            saveData.gameBoolDatas.AddOrReplace("ke011S", true);
            saveData.gameBoolDatas.AddOrReplace("ke012S", true);
            saveData.gameBoolDatas.AddOrReplace("ke013S", true);
            saveData.gameBoolDatas.AddOrReplace("ke035", false);
        }

        //プロローグメッセージ
        if (!saveData.gameBoolDatas.TryGetValueEx("keM01", false) &&
            SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game01_01"))
        {
            // Compares enum names as strings; every system language other than Japanese gets the
            // English messages.
            if (Application.systemLanguage.ToString().Equals(SystemLanguage.Japanese.ToString()))
            {
                List<string> messageList = new List<string>();

                messageList.Add(@"倉庫に入って脱出の手掛かりを探そう");
                messageList.Add(@"まもなく暗くなるだろう……");
                messageList.Add(@"周りはコンクリートの塀で囲まれている");

                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);

                // Setting the flag after queueing the messages makes the prologue appear once per
                // save, and only in the room bg_game01_01.
                saveData.gameBoolDatas.AddOrReplace("keM01", true);
            }
            else
            {
                List<string> messageList = new List<string>();

                messageList.Add(@"Enter the warehouse and find clues to escape.");
                messageList.Add(@"This warehouse is surrounded by fence of concrete.");
                messageList.Add(@"It will get dark soon.");

                CreateAndOpenMessages((int)PopupType.PrologueMessage, messageList);

                saveData.gameBoolDatas.AddOrReplace("keM01", true);
            }

        }

        // Runs on every path, so touch is released even when neither the story nor the prologue is
        // shown.
        ReleaseTouch();
    }

    #endregion

    /// <summary>
    /// Passes true as the first argument only for the first message and false for the rest; for
    /// three messages that is true, false, false. OpenPopupArea is called once at the end, even for
    /// an empty list.
    /// </summary>
    void CreateAndOpenMessages(int type, List<string> messages)
    {
        for (int i = 0; i < messages.Count; i++)
        {
            if (i == 0)
            {
                CreatePopupItem(true, type, messages[i], false, false, null, null, null, null);
            }
            else
            {
                CreatePopupItem(false, type, messages[i], false, false, null, null, null, null);
            }
        }

        OpenPopupArea();
    }


    /// <summary>
    /// Constant gesture order of 0 for the InputGesture interface.
    /// </summary>
    public int Order { get { return 0; } }

    /// <summary>
    /// Accepts every gesture; all filtering is done inside OnGestureDown.
    /// </summary>
    public bool IsGestureProcess(GestureInfo info)
    {
        return true;
    }


    /// <summary>
    /// Returns true when the last popup item is of Message type and false for an empty list or any
    /// other type. With checkOnly false it also plays the button sound and calls
    /// RefreshForPopupContents(true); with true it only reports.
    /// </summary>
    private bool RemoveMessageOnlyItemInForegroundPopup(bool checkOnly)
    {
        if ((popupItems.Count > 0) && (popupItems[popupItems.Count - 1].popupType == (int)PopupType.Message))
        {
            if (!checkOnly)
            {
                PlaySoundEffect("se_button1");

                RefreshForPopupContents(true);
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    public void OnGestureDown(GestureInfo info)
    {
        Debug.Log("OnGestureDown");

        Vector3 v = new Vector3(info.ScreenPosition.x, info.ScreenPosition.y, info.ScreenPosition.z);

        // ScreenToWorldPoint uses z as the distance in front of the camera, so the incoming z is
        // replaced by 10 before both conversions.
        v.z = 10;

        Vector3 worldPointMain = mainCamera.ScreenToWorldPoint(v);

        Vector3 worldPointEffect = effectCamera.ScreenToWorldPoint(v);

        // The particle is emitted before any early return, so every tap shows the effect,
        // including taps while touch is restricted or a dialog is open.
        tapEffect.transform.position = worldPointEffect;

        tapEffect.Emit(1);

        if (restrictTouchFlag)
        {
            return;
        }

        if (StoryDialog != null)
        {
            if (StoryDialog.activeInHierarchy)
            {
                return;
            }
        }

        if (EndingDialog != null)
        {
            if (EndingDialog.activeInHierarchy)
            {
                return;
            }
        }

        if (topView != null)
        {
            if (topView.activeInHierarchy)
            {
                return;
            }
        }

        if (MenuDialog != null)
        {
            if (MenuDialog.activeInHierarchy)
            {
                return;
            }
        }

        if (HintDialog != null)
        {
            if (HintDialog.activeInHierarchy)
            {
                return;
            }
        }

        // Taps over any collider on the UI layer stop here, before room objects are queried.
        int uiLayerMask = 1 << LayerMask.NameToLayer("UI");
        int uiHitCount = Physics2D.OverlapPointNonAlloc(worldPointMain, hit2DArray, uiLayerMask);
        if (uiHitCount > 0)
        {
            bool hitUI = false;

            for (int i = 0; i < uiHitCount; i++)
            {
                hitUI = true;
            }

            if (hitUI)
            {
                return;
            }
        }

        // True only when the message area is active and all three popup dialogs are assigned and
        // inactive; such a tap can dismiss a message but never reaches room objects.
        bool messageAreaOnlyOpen = false;

        if (MessageArea != null)
        {
            if (MessageArea.activeInHierarchy && popupDialog2 != null && !popupDialog2.activeInHierarchy && popupDialog1 != null && !popupDialog1.activeInHierarchy && popupDialog3 != null && !popupDialog3.activeInHierarchy)
            {
                messageAreaOnlyOpen = true;
            }
        }

        // Later checks overwrite earlier ones, so exactly one layer is queried: the main or sub
        // room by default, then the spare, item and gimmick popups in that order, then GameParts
        // when the fade dialog's image is active. For example, with popups 1 and 3 both open, the
        // GimmickPopup layer is used.
        int layerMask = 0;

        if (!SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.subRoomFlag)
        {
            layerMask = 1 << LayerMask.NameToLayer("MainRoom");
        }
        else
        {
            layerMask = 1 << LayerMask.NameToLayer("SubRoom");
        }

        if ((popupDialog2 != null) && popupDialog2.activeInHierarchy)
        {
            layerMask = 1 << LayerMask.NameToLayer("SparePopup");
        }

        if ((popupDialog1 != null) && popupDialog1.activeInHierarchy)
        {
            layerMask = 1 << LayerMask.NameToLayer("ItemPopup");
        }

        if ((popupDialog3 != null) && popupDialog3.activeInHierarchy)
        {
            layerMask = 1 << LayerMask.NameToLayer("GimmickPopup");
        }

        if (fadeDialog1 != null)
        {
            if (fadeDialog1.activeInHierarchy)
            {
                Image fadeDialog1Image = fadeDialog1.GetComponent<Image>();

                if (fadeDialog1Image != null && fadeDialog1Image.IsActive())
                {
                    layerMask = 1 << LayerMask.NameToLayer("GameParts");
                }
            }
        }

        //LayerMaskで指定したUIコンポーネントのみ（画面）を拾ってくる
        int count = Physics2D.OverlapPointNonAlloc(worldPointMain, hit2DArray, layerMask);

        // The dismiss call runs before any other check, so a foreground Message popup is removed
        // on this tap whatever else is open.
        gestureDownAndRemoveMessagePopupFlag = RemoveMessageOnlyItemInForegroundPopup(false);

        if (messageAreaOnlyOpen && gestureDownAndRemoveMessagePopupFlag)
        {
            return;
        }

        // If another Message popup is now in front, the tap stops here, so each tap removes at
        // most one message.
        if (RemoveMessageOnlyItemInForegroundPopup(true))
        {
            return;
        }

        if (gettingItemFlag)
        {
            return;
        }

        if (messageAreaOnlyOpen)
        {
            return;
        }

        // Hits are handled in the order the query returns them, and the loop stops as soon as
        // CheckAndGoTouchEvent returns false.
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                Collider2D col = hit2DArray[i];
                // GetComponentInParent also searches the collider's own object, so a TouchEvent on
                // the collider itself is found.
                TouchEvent touchEvent = col.GetComponentInParent<TouchEvent>();
                if (touchEvent != null)
                {
                    currentTouchEvent = touchEvent;

                    bool continueTap = CheckAndGoTouchEvent(col.GetComponentInParent<RectTransform>());

                    if (!continueTap)
                    {
                        break;
                    }
                }
            }
            if (AutoSave == true)
            {
                SaveProcess(false);
            }
        }
    }

    public void OnGestureUp(GestureInfo info)
    {
        gestureDownAndRemoveMessagePopupFlag = false;
    }

    /// <summary>
    /// Plays only when the stored "SOUND" value is false, which matches the muted-when-true rule
    /// used for the music.
    /// </summary>
    public void PlaySoundEffect(string key)
    {
        if (!PlayerPrefsX.GetBool("SOUND"))
        {
            SeManager.Instance.PlayImmediately(key);
        }
    }

    public void PlaySoundEffectLoop(string key)
    {
        if (!PlayerPrefsX.GetBool("SOUND"))
        {
            SeManager.Instance.PlayImmediatelyLoop(key);
        }
    }

    /// <summary>
    /// Stops the effect whatever the sound preference is, so a loop started while unmuted can still
    /// be stopped after muting.
    /// </summary>
    public void StopSoundEffect(string key)
    {
        SeManager.Instance.Stop(key);
    }

    /// <summary>
    /// Unlocks only once: "ke001" must be unset, the tapped object must resolve to object005 and
    /// the selected item must be item006, and RemoveKeyItem must succeed. After success, or once
    /// "ke001" is set, the else branch plays the locked sound and shows the object's description.
    /// Returns whether the unlock happened.
    /// </summary>
    private bool CallKeyEvent001(EventItem thisEventItem, Transform objectTransform)
    {
        bool okFlag = false;

        // Drops the last character of the sprite name to get the object id, so a 10-character name
        // yields its first 9; an empty name makes Substring throw.
        var objectSpriteId = objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1);
        var objectItem = ObjectItems.GetObjectItemFromId(objectSpriteId);

        if (!saveData.gameBoolDatas.TryGetValueEx("ke001", false) && objectItem != null)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item006") && objectItem.objectId.Equals("object005"))
            {
                if (RemoveKeyItem(currentSelectedItem.keyId))
                {
                    okFlag = true;

                    PlaySoundEffect("se_key1");

                    // The door sound is delayed 0.5 s so it follows the key sound instead of
                    // overlapping it.
                    StartCoroutine(DelayMethod(0.5f, () =>
                    {
                        PlaySoundEffect("se_dooropen");
                    }));

                    string message1 = string.Empty;

                    if (Application.systemLanguage.ToString().Equals(SystemLanguage.Japanese.ToString()))
                    {
                        message1 = "倉庫の扉のカギを開けた";
                    }
                    else
                    {
                        message1 = "You unlocked the door.";
                    }

                    CreatePopupItem(true, (int)PopupType.Message, message1, false, false, null, null, null, null);

                    OpenPopupArea();

                    // "spare002" and "ke001" are written together, so the unlock state is stored
                    // before the fades run.
                    saveData.gameBoolDatas.AddOrReplace("spare002", true);
                    saveData.gameBoolDatas.AddOrReplace("ke001", true);

                    //オブジェクト削除済み
                    if (!saveData.gameBoolDatas.TryGetValueEx(linkedBackgroundObjectForPopup.parent.parent.parent.name + " " +
                        linkedBackgroundObjectForPopup.parent.name + " " +
                        linkedBackgroundObjectForPopup.gameObject.name + " " +
                        objectItem.objectId, false))
                    {
                        // The key joins the great-grandparent, parent and object names with the
                        // object id, separated by spaces; for names RoomX, Group and Door it is
                        // "RoomX Group Door object005", which marks this scene object as removed.
                        saveData.gameBoolDatas.AddOrReplace(linkedBackgroundObjectForPopup.parent.parent.parent.name + " " +
                        linkedBackgroundObjectForPopup.parent.name + " " +
                        linkedBackgroundObjectForPopup.gameObject.name + " " +
                        objectItem.objectId, true);
                    }
                }
            }
        }

        if (okFlag)
        {
            // Runs 1.3 s later, after the 0.5 s door sound, and fades out both the event's linked
            // container (two parents above eventLinkedObject1) and the background object.
            StartCoroutine(DelayMethod(1.3f, () =>
            {
                thisEventItem.eventLinkedObject1.transform.parent.parent.GetComponent<EventFader>().FadeOut(false, 1.0f, false, "y", 0.0f, false, "x", 0.0f);

                linkedBackgroundObjectForPopup.GetComponent<EventFader>().FadeOut(false, 1.0f, false, "z", 0.0f, false, "x", 0.0f);
            }));
        }
        else
        {
            PlaySoundEffect("se_doorlocked");

            string message1 = string.Empty;

            if (Application.systemLanguage.ToString().Equals(SystemLanguage.Japanese.ToString()))
            {
                // Only a non-empty description in the current language is shown; if it is missing,
                // the locked sound plays with no popup.
                if ((objectItem != null) && (objectItem.objectDescriptionJP != null) && !objectItem.objectDescriptionJP.Equals(string.Empty))
                {
                    message1 = objectItem.objectDescriptionJP;
                }
            }
            else
            {
                if ((objectItem != null) && (objectItem.objectDescriptionEN != null) && !objectItem.objectDescriptionEN.Equals(string.Empty))
                {
                    message1 = objectItem.objectDescriptionEN;
                }
            }

            if ((message1 != null) && !message1.Equals(string.Empty))
            {
                CreatePopupItem(true, (int)PopupType.Message, message1, false, false, null, null, null, null);

                OpenPopupArea();
            }
        }

        return okFlag;
    }

    /// <summary>
    /// One-time event guarded by "ke002"; no held item is needed. It refreshes the popup, switches
    /// popup dialog 2 to "spare001", adds item004 and queues a message. The room is then rebuilt
    /// from the current parent room's child of the same name.
    /// </summary>
    private bool CallKeyEvent002(Transform objectTransform)
    {
        bool okFlag = false;

        var objectSpriteId = objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1);
        var objectItem = ObjectItems.GetObjectItemFromId(objectSpriteId);

        if (!saveData.gameBoolDatas.TryGetValueEx("ke002", false) && objectItem != null)
        {
            okFlag = true;

            saveData.gameBoolDatas.AddOrReplace("ke002", true);

            RefreshForPopupContents(true);

            ChangeItemInPopupDialog2("spare001");

            PrepareOpenItemInPopupDialog2("spare001");

            AddKeyItem("item004", false, false);

            string message1 = string.Empty;

            if (Application.systemLanguage.ToString().Equals(SystemLanguage.Japanese.ToString()))
            {
                message1 = "手を伸ばして「缶切り」を取った";
            }
            else
            {
                message1 = "You got can opener.";
            }

            // Passes false as the first argument, unlike the single messages in CallKeyEvent001,
            // so the message is added to the popup state prepared just above.
            CreatePopupItem(false, (int)PopupType.Message, message1, false, false, null, null, null, null);

            OpenPopupArea();

            //オブジェクトの削除処理
            RefreshItemAndObjectInRoom(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.transform.
                                                Find(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.name));
        }

        return okFlag;
    }

    /// <summary>
    /// Shows story002 unless "keed1" is already set; closing that story opens the ending dialog
    /// through ClosePopupDialogStory.
    /// </summary>
    private void GoEnding()
    {
        if (!saveData.gameBoolDatas.TryGetValueEx("keed1", false))
        {
            DisplayStory("story002", "bg_ending01");
        }
    }

} // END GameManager
