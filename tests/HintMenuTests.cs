using System;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using SaveGameFree;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    // The hint screen, the menu, the ending and the ads, played through the host's "Game" scene.
    public class HintMenuTests
    {
        const string H = "Canvas/HintDialog/Container/Items/ScrollViews/", Video = H + "VideoDialog/Container/", Msg = H + "MessageDialog/Container/";

        static string Row(int i) { return H + "ListView/Viewport/Content/SelectHintButton(Clone)#" + i + "/"; }
        static bool Locked(int i, string which) { return Obj(Row(i) + which + "LockImage").GetComponent<Image>().enabled; }
        // A command, or a button path under Canvas/ (prefix F: FooterArea/, M: MenuDialog/Container/, H: the hint views).
        static string Do(params string[] commands)
        {
            return Play.Do(commands.Select(c => c.Contains(' ') ? c : "click " + (c.StartsWith("H:") ? H : "Canvas/") + c.Replace("F:", "FooterArea/").Replace("M:", "MenuDialog/Container/").Replace("H:", "")).ToArray());
        }

        // The banners on screen: H header (AdMob top), F footer (AdMob bottom), Z the Zucks menu banner.
        static string Ads()
        {
            Func<string, bool> shown = f => ((BannerView)typeof(GameManager).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GM)).IsShown;
            return (shown("bannerView1") ? "H" : "") + (shown("bannerView2") ? "F" : "") + (GM.MenuAdArea.GetComponent<ZucksBanner>().IsShown ? "Z" : "");
        }

        // A locked hint asks for a video, the maio stand-in plays it, the hint unlocks (saved with the game's
        // flags), opens, goes back, closes; after a restart the unlocked hint opens at once.
        [Fact]
        public void HintScreen_VideoUnlocksHint_DetailBackClose_SavedWithProgress()
        {
            string dir = NewGame();
            Do("tap 180 1200", "wait 1");   // the box: ke002 gives the can opener
            ClosePopups();
            Do("F:HintButton");
            Assert.Equal(HintItems.hintItems.Count, Obj(H + "ListView/Viewport/Content").transform.childCount);
            Assert.Equal(HintItems.hintItems[0].hintTitleEN, Label(Row(0) + "TitleText"));
            Assert.True(Locked(0, "Hint") && Locked(0, "Answer"));

            Do("click " + Row(0) + "HintButton");
            Assert.Equal("Would you like to watch videos and unlock hint？", Label(Video + "MessageBlock/Message"));
            Assert.Contains("[ad] maio video shown", Do("H:VideoDialog/Container/OkButton"));
            Assert.Equal("New hint has been unlocked!", Label(Msg + "MessageBlock/Message"));
            Assert.False(Locked(0, "Hint"));
            Assert.True(Locked(0, "Answer"));
            var file = Saver.Load<SaveData>("SAVE_V1.0.0");   // as the unlock wrote it
            Assert.True(file.hintDatas[0].unlockHint);
            Assert.Contains("keop1\tTrue", file.serizlizedGameBoolDatas);

            Do("H:MessageDialog/Container/OkButton", "click " + Row(0) + "HintButton");
            Assert.Equal(HintItems.hintItems[0].hintDescriptionEN, Label(H + "DetailView/Viewport/Content/Text"));
            Do("H:BackButton");
            Assert.True(Obj(H + "ListView").activeSelf);
            Assert.False(Obj(H + "DetailView").activeSelf || Obj(H + "BackButton").activeSelf);
            Do("HintDialog/Container/CloseButton");
            Assert.False(GM.HintDialog.activeSelf);

            Continue(dir);                     // no move yet: the first room is in the save from the start
            Assert.True(GM.saveData.gameBoolDatas["keop1"]);
            Assert.Contains(GM.saveData.itemDatas, k => k.keyId == "item004");
            Do("F:HintButton", "click " + Row(0) + "HintButton");
            Assert.False(Locked(0, "Hint"));
            Assert.True(Obj(H + "DetailView").activeSelf);   // no video asked
        }

        // The answer branch, in Japanese: Cancel unlocks nothing, OK the answer only. Starting over from the game's top
        // view locks the list again, and an unlock made after it is saved.
        [Fact]
        public void HintAnswer_Japanese_CancelOrUnlock_StartOverResetsList_LaterUnlockSaved()
        {
            string dir = NewGame(SystemLanguage.Japanese);
            Do("F:HintButton", "click " + Row(1) + "AnswerButton");
            Assert.Equal("動画を視聴して\n答えを解放しますか？", Label(Video + "MessageBlock/Message"));
            Assert.DoesNotContain("[ad]", Do("H:VideoDialog/Container/CancelButton"));
            Assert.False(GM.saveData.hintDatas[1].unlockAnswer);
            Assert.True(Locked(1, "Answer"));

            Do("click " + Row(1) + "AnswerButton", "H:VideoDialog/Container/OkButton");
            Assert.Equal("答えを解放しました！", Label(Msg + "MessageBlock/Message"));
            Assert.True(GM.saveData.hintDatas[1].unlockAnswer);
            Assert.True(Locked(1, "Hint"));
            Do("H:MessageDialog/Container/OkButton", "click " + Row(1) + "AnswerButton");
            Assert.Equal(HintItems.hintItems[1].hintAnswerDescriptionJP.Replace("\\n", "\n"), Label(H + "DetailView/Viewport/Content/Text"));

            Do("H:BackButton", "HintDialog/Container/CloseButton", "F:MenuButton", "M:HomeButton", "wait 2",
                "TopView/StartButton", "InitDialog/Container/OkButton", "wait 3");
            TapThroughStory();
            ClosePopups();
            Do("F:HintButton");
            Assert.True(Locked(1, "Answer"));
            Assert.False(GM.saveData.hintDatas[1].unlockAnswer);
            Do("click " + Row(2) + "AnswerButton", "H:VideoDialog/Container/OkButton");
            Assert.False(Locked(2, "Answer"));
            Assert.True(GM.saveData.hintDatas[2].unlockAnswer);
            Do("H:MessageDialog/Container/OkButton", "HintDialog/Container/CloseButton", "F:RightButton", "wait 1.5");
            Continue(dir);
            Assert.True(GM.saveData.hintDatas[2].unlockAnswer);
        }

        // When neither video network has a video, OK shows the load error and nothing unlocks.
        [Fact]
        public void HintVideo_NoneReady_ShowsLoadErrorAndStaysLocked()
        {
            Maio.NoFill = GoogleMobileAds.Api.RewardBasedVideoAd.NoFill = true;
            try
            {
                NewGame();
                Do("F:HintButton", "click " + Row(0) + "HintButton");
                Assert.DoesNotContain("[ad]", Do("H:VideoDialog/Container/OkButton"));
                Assert.Equal("You can not load video ads.Please leave a while and try again.", Label(Msg + "MessageBlock/Message"));
                Assert.False(GM.saveData.hintDatas[0].unlockHint);
                Assert.True(Locked(0, "Hint"));
            }
            finally { Maio.NoFill = GoogleMobileAds.Api.RewardBasedVideoAd.NoFill = false; }
        }

        // In Japanese: open, sound off and on, report, review, share, close; home goes back to the game's top
        // view (with its PR and more-apps links).
        [Fact]
        public void Menu_SoundReportReviewShareClose_HomeBackToTopView()
        {
            NewGame(SystemLanguage.Japanese);
            var bgm = BgmManager.Instance.CurrentAudioSource;
            Do("F:MenuButton");
            Assert.True(GM.MenuDialog.activeSelf);
            Do("M:SoundButton");
            Assert.True(PlayerPrefsX.GetBool("SOUND"));
            Assert.Equal(0f, bgm.volume);
            Assert.StartsWith("bt_sound_off", GM.soundButton.GetComponent<Image>().sprite.name);
            Do("M:SoundButton");
            Assert.False(PlayerPrefsX.GetBool("SOUND"));
            Assert.Equal(1f, bgm.volume);
            Assert.StartsWith("bt_sound_on", GM.soundButtonForMenu.GetComponent<Image>().sprite.name);

            Do("M:ReportButton", "M:ReviewButton", "M:ShareButton");
            Assert.Equal("mailto:?subject=" + Uri.EscapeDataString("不具合・ご意見のご報告"), EngineHost.OpenedUrls[0]);
            Assert.StartsWith("https://play.google.com/store/apps/details?id=", EngineHost.OpenedUrls[1]);
            Assert.Equal("アプリをシェアする", AndroidSocialGate.LastCaption);
            Assert.Contains(EngineHost.OpenedUrls[1], AndroidSocialGate.LastMessage);
            Do("M:CloseButton");
            Assert.False(GM.MenuDialog.activeSelf);

            Do("F:MenuButton", "M:HomeButton", "wait 2");
            Assert.True(GM.topView.activeSelf);
            Assert.Equal("bgm_main", BgmManager.Instance.CurrentAudioSource.clip.name);
            Do("TopView/PRButton", "TopView/MoreAppsButton");
            Assert.Equal("http://promo.example/pr/promotion.html", EngineHost.OpenedUrls[2]);
            Assert.StartsWith("https://play.google.com/store/apps/developer?id=", EngineHost.OpenedUrls[3]);
        }

        // The banners of each screen (the ending's in Ending_...).
        [Fact]
        public void Ads_EachScreenShowsItsBanners()
        {
            Launch();
            Assert.Equal("H", Ads());
            Do("TopView/StartButton", "wait 3");
            Assert.True(GM.StoryDialog.activeInHierarchy);
            Assert.Equal("", Ads());
            TapThroughStory();
            ClosePopups();
            Assert.Equal("HF", Ads());
            var interstitial = GM.InterAdArea.GetComponent<InterstitialAdZucks>();
            Assert.Equal(1, interstitial.ShowCount);   // the timer ran down once after the scene started
            Do("wait 5");
            Assert.Equal(1, interstitial.ShowCount);
            Do("F:HintButton");
            Assert.Equal("F", Ads());
            Do("HintDialog/Container/CloseButton", "F:MenuButton");
            Assert.Equal("Z", Ads());
            Do("M:CloseButton");
            Assert.Equal("HF", Ads());
            Do("F:MenuButton", "M:HomeButton", "wait 2");
            Assert.Equal("H", Ads());
        }

        // The way out from a new game: N tap grid cell N (host/RoomPrefabs.cs), C close popups, L/R/B arrows, w wait,
        // iNNN select item NNN, gNNN[/path]:names gimmick buttons (path Buttons/Button), d drag, D gimmick013's dial;
        // " | " splits it where both red gears are held and after item027 is taken apart.
        const string Route = "3 C L C 4 C 3 C i009 0 w3 C 1 C R C 0 i006 4 w3 C 1 w2 C 0 4 g001:112333 w2 C 3 C 1 4 g004:111112223445555556666 w2 C 4 C R C R C 0 C 3 w1.5 4 C R C 3 g006/Grid/Button:02,03,05,07,09,10,12,15 w2 C 4 C R C 0 w3 C 3 g008:1111233344 w2 C 4 C R C 7 C i017 6 C 7 w1 C 0 g002/Tiles/Tile:121314 w2 C 1 C 3 C B C 6 C 9 w1.5 C 5 C i017 4 C 5 4 4 C 4 C 1 w1.5 C 2 4 d003:240,960,140,1060 d003:540,960,640,1060 d003:840,960,740,860 w2 C 5 C R C 0 C 6 i015 3 C 4 C B C i018 0 C 1 C R C 0 i011 4 w3 C 1 C i012 6 w3 C 7 i013 4 w1 C 5 i020 3 3 C 3 g009:111112233344444444455555556666 w2 C 4 C 8 w1.5 C C 4 C i041 3 C 4 C 6 g010:112222223333344455555566666 w2 C 7 C 9 g007:1134444444445556 w2 C 10 C L C B C 4 C 0 i025 4 C 5 C 4 w1.5 C 6 g011/Arrows/:RLLRRRL w2 C 7 C 5 w1.5 C 6 C 7 C 3 w1.5 C B C i019 0 w3 C 1 i026 4 w3 C 2 w1.5 C 0 w1.5 C L C 0 i031 4 w2 C 1 w1.5 C C 1 C i017 0 C 1 i013 4 w3 C 3 g012:1111111122333333334444444555555 w2 C 4 C 0 C 1 w1.5 C C 3 C i019 1 w2 C 0 C 2 C i033 i033 i034 7 w1 C i035 4 w2 C 5 C 6 i036 4 w2 C 7 C | i027 i027 7 w1 C | B C B C 3 5 3 C 3 i038 4 w2 5 D w2 C 4 C 6 i016 4 w3 C 7 w1.5 C L C 1 C";

        // The item bar's slot showing item NNN (null if none), and the count badge on it.
        static Transform Slot(string n)
        {
            return GM.content.Cast<Transform>().FirstOrDefault(s => s.Find("Image").gameObject.activeSelf && s.Find("Image").GetComponent<Image>().sprite.name.StartsWith("item" + n));
        }
        static string Badge(string n) { var t = Slot(n).Find("Text"); return t.gameObject.activeSelf ? t.GetComponent<Text>().text : "-"; }

        static void Walk(string route)
        {
            const string G = "Canvas/GimmickPopup/Container/Gimmicks/gimmick";
            foreach (var t in route.Split(' '))
            {
                string a = t.Substring(1);
                if (char.IsDigit(t[0])) Do(FormattableString.Invariant($"tap {180 + 360 * (int.Parse(t) % 3)} {1450 - 250 * (int.Parse(t) / 3)}"));
                else if (t[0] == 'w') Do("wait " + a);
                else if (t[0] == 'C') for (int i = 0; i < 4; i++) Do("CloseButton", "wait 0.4");
                else if ("LRB".Contains(t[0])) Do("F:" + (t == "L" ? "Left" : t == "R" ? "Right" : "Back") + "Button", "wait 1.5");
                else if (t[0] == 'i') Do("HeaderArea/ItemBar/Viewport/Content/" + Slot(a).name);
                else if (t[0] == 'g')
                {
                    var p = a.Split(':');
                    string path = G + p[0] + (p[0].Contains('/') ? "" : "/Buttons/Button");
                    foreach (var n in p[1].Contains(',') ? p[1].Split(',') : p[1].Select(c => c.ToString()))
                        Do("click " + path + (n == "R" ? "RightButton" : n == "L" ? "LeftButton" : n));
                }
                else if (t[0] == 'd') Do("drag " + G + a.Replace(':', ' ').Replace(',', ' '));
                else if (t[0] == 'D')   // 36-degree arcs of radius 200 about the dial's centre: 4 right, 8 left, 5 right
                    foreach (char c in "RRRRLLLLLLLLRRRRR")
                        Do("drag " + G + "013 " + (c == 'R' ? "540 1160 657.557 1121.803" : "657.557 1121.803 540 1160"));
            }
        }

        // Cutting the chain and boarding the helicopter plays story002 with no header, footer or banner; when it
        // ends the ending dialog opens (no banner); its home button goes back to the top view. On the way: the
        // second red gear shows a count badge of 2 (kept when the bar is redrawn), and item027 taken apart in its close-up
        // gives item037 and item038 in its place.
        [Fact]
        public void Ending_EscapePlaysStory002_ThenEndingDialog_HomeToTopView_DisassembleAndCountBadgeOnTheWay()
        {
            NewGame();
            var part = Route.Split(" | ");
            Walk(part[0]);
            Assert.Equal("2", Badge("032"));
            Walk(part[1]);
            Assert.Equal(",db,db", string.Join(",", new[] { "027", "037", "038" }.Select(n =>
                (GM.saveData.itemDatas.Exists(k => k.keyId == "item" + n) ? "d" : "") + (Slot(n) != null ? "b" : ""))));
            Assert.Equal("2", Badge("032"));
            Walk(part[2]);
            Assert.Equal("bg_game12_02", RoomManager.Instance.CurrentRoomItem.roomId);
            Walk("i040 0 w1");
            Assert.True(GM.saveData.gameBoolDatas["ke037"]);
            ClosePopups();

            Do("tap 540 1450", "wait 11");
            Assert.True(GM.StoryDialog.activeSelf);
            Assert.False(GM.HeaderArea.activeSelf || GM.FooterArea.activeSelf);
            var story = Obj("Canvas/StoryDialog/Container/StoryItems/Text").GetComponent<StoryController>();
            Assert.Equal(StoryItems.GetStoryListFromId("story002")[0].List[0], story.scenarioList[0].List[0]);
            Assert.Equal("", Ads());
            TapThroughStory();
            Do("wait 1");
            Assert.True(GM.EndingDialog.activeSelf);
            Assert.Equal("", Ads());
            Do("EndingDialog/Container/HomeButton", "wait 2");
            Assert.False(GM.EndingDialog.activeSelf);
            Assert.True(GM.topView.activeSelf);
        }
    }
}
