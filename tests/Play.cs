using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Starts the game through the host in a fresh data folder and plays the player's commands.
    static class Play
    {
        public static string NewDataDir()
        {
            return Directory.CreateTempSubdirectory("escape-test").FullName;
        }

        public static string Boot(SystemLanguage language = SystemLanguage.English)
        {
            string dir = NewDataDir();
            GameHost.Boot(dir, language);
            return dir;
        }

        public static string Do(params string[] commands)
        {
            return string.Concat(commands.Select(GameHost.Do));
        }

        public static GameManager GM { get { return SingletonMonoBehaviour<GameManager>.Instance; } }
        public static GameObject Obj(string path) { return GameHost.Find(path); }
        public static string Label(string path) { return Obj(path).GetComponent<Text>().text; }
        public static bool Flag(string key) { return GM.saveData.gameBoolDatas.TryGetValueEx(key, false); }

        // Whether the sound effect is playing now.
        public static bool SePlayed(string key)
        {
            var se = Obj("SeManager");
            return se != null && se.GetComponents<AudioSource>().Any(s => s.clip.name == key && s.isPlaying);
        }

        static void Clean(params string[] commands)
        {
            string output = Do(commands);
            Assert.DoesNotContain("error:", output);
            Assert.DoesNotContain("no object", output);
        }

        // From the title into the game scene's own top view.
        public static string Launch(SystemLanguage language = SystemLanguage.English)
        {
            string dir = Boot(language);
            Clean("click Canvas/StartButton", "wait 2");
            Assert.Equal("Game", GameHost.SceneName);
            return dir;
        }

        // A new game: its opening story tapped through and (with prologue) the prologue messages closed.
        public static string NewGame(SystemLanguage language = SystemLanguage.English, bool prologue = true)
        {
            string dir = Launch(language);
            Clean("click Canvas/TopView/StartButton", "wait 3");
            Assert.True(GM.StoryDialog.activeInHierarchy);
            TapThroughStory();
            if (prologue) ClosePopups();
            return dir;
        }

        // Restarts the game on the save in dir and continues it from the title and the game's top view.
        public static void Continue(string dir)
        {
            GameHost.Boot(dir);
            Clean("click Canvas/ContinueButton", "wait 3", "click Canvas/TopView/ContinueButton", "wait 3");
        }

        public static void TapThroughStory()
        {
            for (int i = 0; i < 40 && GM.StoryDialog.activeInHierarchy; i++) Clean("tap 540 960", "wait 0.5");
            Assert.False(GM.StoryDialog.activeInHierarchy);
        }

        public static void ClosePopups()
        {
            for (int i = 0; i < 10 && GM.popupItems.Count > 0; i++) Clean("click Canvas/CloseButton", "wait 0.5");
            Assert.Empty(GM.popupItems);
        }
    }
}
