/*
 * Tests of the title scene, each starting from a fresh boot through the host and driven by clicks,
 * keys and waits. Icon and Bgm read back the sound button's sprite and the current music source,
 * and MakeSave produces a real save by playing into a new game before booting the title again.
 * Several tests call GameHost.Boot again with the same data folder, so saves and PlayerPrefs
 * written before the reboot are what the relaunched title reads.
 */
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    // The title scene ("Top", TopController), driven through the host like a player.
    public class TopTests
    {

        /// <summary>
        /// The texture name of the sound button's sprite; the tests expect bt_sound_on or
        /// bt_sound_off.
        /// </summary>
        static string Icon() { return Obj("Canvas/SoundButton").GetComponent<Image>().sprite.texture.name; }
        /// <summary>
        /// The music source the BgmManager is playing; its volume is 0.3 with sound on and 0 with
        /// sound off in these tests.
        /// </summary>
        static AudioSource Bgm() { return BgmManager.Instance.CurrentAudioSource; }

        // Plays a new game until its first autosave (the menu button saves), then launches the title again.
        static string MakeSave(SystemLanguage language)
        {
            // The language argument only applies to the reboot below; the game itself is played in
            // NewGame's default language, skipping the prologue.
            string dir = NewGame(prologue: false);
            Play.Do("click Canvas/FooterArea/MenuButton");
            // The keop1 flag being present shows the game reached the state the menu click saves,
            // so the reboot has a save to find.
            Assert.True(GM.saveData.gameBoolDatas.ContainsKey("keop1"));
            // Booting over the same folder makes the title see that save.
            GameHost.Boot(dir, language);
            return dir;
        }

        [Fact]
        public void Launch_PlaysTitleMusic_CurtainAndSoundIcon_WritesFirstRunPrefs()
        {
            Play.Boot();
            Assert.Equal("Top", GameHost.SceneName);
            Assert.Equal("bgm_main", Bgm().clip.name);
            Assert.True(Bgm().isPlaying);
            Assert.Equal(0.3f, Bgm().volume);
            Assert.True(SePlayed("se_curtain"));
            Assert.NotNull(Obj("Canvas/Curtain").GetComponent<Animation>());
            Assert.Equal("bt_sound_on", Icon());
            // The first launch writes these prefs; CFIAS is expected to be 0.
            Assert.True(PlayerPrefsX.GetBool("V1.0.0"));
            Assert.Equal(0, PlayerPrefs.GetInt("CFIAS", -1));
            Assert.False(Obj("Canvas/InitDialog").activeSelf);
            Assert.False(Obj("Canvas/FinishDialog").activeSelf);
        }

        [Fact]
        public void Start_WithoutSave_ClosesCurtainThenLoadsGame()
        {
            Play.Boot();
            Play.Do("click Canvas/StartButton");
            Assert.False(Obj("Canvas/InitDialog").activeSelf);
            // With no save, Start skips the dialog and only closes the curtain; the scene stays
            // Top until the 1.5 s wait lets the load happen.
            Assert.True(Obj("Canvas/Curtain").GetComponent<Animation>().IsPlaying("CurtainClosure"));
            Assert.Equal("Top", GameHost.SceneName);
            Play.Do("wait 1.5");
            Assert.Equal("Game", GameHost.SceneName);
            Assert.NotNull(GM);
        }

        [Fact]
        public void Start_WithSave_AsksInEitherLanguage_CancelCloses_OkWipesAndStarts()
        {
            string dir = MakeSave(SystemLanguage.Japanese);
            Play.Do("click Canvas/StartButton");
            Assert.True(Obj("Canvas/InitDialog").activeSelf);
            Assert.Equal("セーブデータを削除して\n最初からやり直しますか？", Label("Canvas/InitDialog/Container/ConstInitLabel"));

            // The first dialog was left unanswered, so the save is still there when the title
            // relaunches in English.
            GameHost.Boot(dir, SystemLanguage.English);
            Play.Do("click Canvas/StartButton");
            Assert.StartsWith("Would you like to delete the save data", Label("Canvas/InitDialog/Container/ConstInitLabel"));
            Play.Do("click Canvas/InitDialog/Container/CancelButton", "wait 1.5");
            Assert.False(Obj("Canvas/InitDialog").activeSelf);
            Assert.Equal("Top", GameHost.SceneName);

            // OK wipes the save, then the curtain and load follow the same 1.5 s timing as a plain
            // Start.
            Play.Do("click Canvas/StartButton", "click Canvas/InitDialog/Container/OkButton");
            Assert.False(Obj("Canvas/InitDialog").activeSelf);
            Play.Do("wait 1.5");
            Assert.Equal("Game", GameHost.SceneName);
            var save = GM.saveData;
            // The Game scene opens on an empty save: no flags and no items.
            Assert.Empty(save.gameBoolDatas);
            Assert.Empty(save.itemDatas);
            Play.Do("click Canvas/TopView/StartButton");   // the game's own Start does not ask again
            Assert.False(Obj("Canvas/InitDialog").activeSelf);
            Assert.True(Obj("Canvas/StoryDialog").activeSelf);

            // The wiped save no longer counts: Start goes straight to the game.
            GameHost.Boot(dir, SystemLanguage.English);
            Play.Do("click Canvas/StartButton");
            Assert.False(Obj("Canvas/InitDialog").activeSelf);
            Assert.True(Obj("Canvas/Curtain").GetComponent<Animation>().IsPlaying("CurtainClosure"));
        }

        [Fact]
        public void Continue_LoadsGameWithTheSave()
        {
            MakeSave(SystemLanguage.English);
            Play.Do("click Canvas/ContinueButton");
            Assert.True(Obj("Canvas/Curtain").GetComponent<Animation>().IsPlaying("CurtainClosure"));
            Play.Do("wait 1.5");
            Assert.Equal("Game", GameHost.SceneName);
            // Continue loads the saved flag with its value true.
            Assert.True(GM.saveData.gameBoolDatas["keop1"]);
        }

        [Fact]
        public void Sound_TogglesMusicEffectsAndIcon_KeptAfterRestart()
        {
            string dir = Play.Boot();
            Play.Do("click Canvas/SoundButton");
            Assert.Equal(0f, Bgm().volume);
            Assert.Equal("bt_sound_off", Icon());
            // The SOUND pref is true while sound is off and false once it is back on.
            Assert.True(PlayerPrefsX.GetBool("SOUND"));

            GameHost.Boot(dir);
            Assert.Equal(0f, Bgm().volume);
            Assert.Equal("bt_sound_off", Icon());
            // With sound off, neither the curtain effect on boot nor the button effect is recorded
            // as played.
            Assert.False(SePlayed("se_curtain"));
            Play.Do("click Canvas/ReviewButton");
            Assert.False(SePlayed("se_button1"));

            Play.Do("click Canvas/SoundButton");
            Assert.Equal(0.3f, Bgm().volume);
            Assert.Equal("bt_sound_on", Icon());
            GameHost.Boot(dir);
            Assert.False(PlayerPrefsX.GetBool("SOUND"));
            Assert.Equal(0.3f, Bgm().volume);
            Assert.Equal("bt_sound_on", Icon());
        }

        [Fact]
        public void Finish_ButtonAndBackKey_AskInEitherLanguage_CancelCloses_OkQuits()
        {
            string dir = Play.Boot();
            Play.Do("click Canvas/FinishButton");
            Assert.True(Obj("Canvas/FinishDialog").activeSelf);
            Assert.Equal("Do you want to finish?", Label("Canvas/FinishDialog/Container/ConstFinishLabel"));
            Play.Do("click Canvas/FinishDialog/Container/CancelButton");
            Assert.False(Obj("Canvas/FinishDialog").activeSelf);
            // Cancel only hides the dialog; no quit is requested.
            Assert.False(EngineHost.QuitRequested);

            GameHost.Boot(dir, SystemLanguage.Japanese);
            // The Escape key opens the same finish dialog as the button.
            Play.Do("key Escape");
            Assert.True(Obj("Canvas/FinishDialog").activeSelf);
            Assert.Equal("アプリを終了しますか？", Label("Canvas/FinishDialog/Container/ConstFinishLabel"));
            Assert.False(EngineHost.QuitRequested);
            Play.Do("click Canvas/FinishDialog/Container/OkButton");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void ReviewShareReport_OpenStoreShareSheetAndMail_InEitherLanguage()
        {
            string dir = Play.Boot();
            Play.Do("click Canvas/ReviewButton", "click Canvas/ShareButton", "click Canvas/ReportButton");
            // Review opens the store page first and report opens a mailto link second; the share
            // click adds no URL between them and goes through AndroidSocialGate instead.
            string store = EngineHost.OpenedUrls[0];
            Assert.StartsWith("https://play.google.com/store/apps/details?id=", store);
            Assert.True(SePlayed("se_button1"));
            Assert.Equal("App Share", AndroidSocialGate.LastCaption);
            Assert.Contains("\n" + store + "\n", AndroidSocialGate.LastMessage);
            Assert.StartsWith("mailto:", EngineHost.OpenedUrls[1]);

            GameHost.Boot(dir, SystemLanguage.Japanese);
            Play.Do("click Canvas/ShareButton");
            Assert.Equal("アプリをシェアする", AndroidSocialGate.LastCaption);
            // The Japanese share text has the same store link on its own line, followed by a
            // Japanese hashtag.
            Assert.Contains("\n" + store + "\n#脱出ゲーム", AndroidSocialGate.LastMessage);
        }
    }
}
