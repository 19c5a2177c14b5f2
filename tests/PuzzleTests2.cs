using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    // Gimmicks 008-013 in their popup and the blinking lamps of spare017, reached from a new game by a
    // player's route through the rooms (which solves the puzzles on the way as a player must).
    public class PuzzleTests2
    {
        const string G = "Canvas/GimmickPopup/Container/Gimmicks/";

        // The route in shorthand: L/R/B move, C closes popups (C1/C4: that many times), cN taps grid cell N (cN+ waits
        // longer), sN taps item slot N, k taps the close-up, @id enters that gimmick's answer, #id marks where a test stops.
        const string Route =
            "L C c3 C s0 c0+ C c1 C R C s0 c0 c4+ C c1+ C " +
            "L C #017 c3 #008 @008 C4 R C c0 c4 @001 C4 c3 C c1 c4 @004 C4 c2 c4 @003 C4 " +
            "R C R C c6 @005 C4 R C c3 @006 C4 L C c0 C L C L C s1 c6+ C c7+ C c0 @002 C4 c1 C B C R C B C R C " +
            "c3 #009 @009 C4 L C B C L C c4 C c5 C R C B C R C s2 c6+ C s2 c7 c4+ C c8+ C " +
            "c6 #010 @010 C4 c9 @007 C4 c10 C R C s3 c0 c4+ C c1+ C " +
            "c3 #012 @012 C4 c4 C s3 s3 k C B C c3 s4 c4+ C1 " +
            "c5 #013 @013 C4 L C c7 C R C R C B C c0 s4 c4+ C4 c4+ C " +
            "c6 #011 @011";

        static readonly Dictionary<string, string[]> Answers = new Dictionary<string, string[]>
        {
            { "001", Counts("gimmick001/Buttons/Button", "213") },
            { "002", "1 2 1 3 1 4".Split(' ').Select(n => "click " + G + "gimmick002/Tiles/Tile" + n).ToArray() },
            { "003", new[] { "240 960 140 1060", "540 960 640 1060", "840 960 740 860" }.Select(d => "drag " + G + "gimmick003 " + d).ToArray() },
            { "004", Counts("gimmick004/Buttons/Button", "531264") },
            { "005", "241503".SelectMany((c, i) => Enumerable.Repeat("drag " + G + "gimmick005 " + (165 + 150 * i) + " 800 " + (165 + 150 * i) + " 800", c - '0')).ToArray() },
            { "006", "02 03 05 07 09 10 12 15".Split(' ').Select(n => "click " + G + "gimmick006/Grid/Button" + n).ToArray() },
            { "007", Counts("gimmick007/Buttons/Button", "201931") },
            { "008", Counts("gimmick008/Buttons/Button", "4132") },
            { "009", Counts("gimmick009/Buttons/Button", "523974") },
            { "010", Counts("gimmick010/Buttons/Button", "265365") },
            { "011", Arrows("RLLRRRL") },
            { "012", Counts("gimmick012/Buttons/Button", "82876") },
            { "013", Turn(0, 1, 2, 3, 4, 3, 2, 1, 0, -1, -2, -3, -4, -3, -2, -1, 0, 1) },
        };

        static string Message() { return Label("Canvas/MessageArea/Text"); }
        static bool Open(string gimmick) { var g = GameHost.Find(G + gimmick); return g != null && g.activeInHierarchy; }
        static string[] Digits(string lockPath, int n) { return Enumerable.Range(1, n).Select(i => Label(G + lockPath + i + "/Text")).ToArray(); }

        // Presses button i of a cycling lock counts[i] times.
        static string[] Counts(string buttons, string counts)
        {
            return counts.SelectMany((c, i) => Enumerable.Repeat("click " + G + buttons + (i + 1), c - '0')).ToArray();
        }

        static string[] Arrows(string presses)
        {
            return presses.Select(c => "click " + G + "gimmick011/Arrows/" + (c == 'L' ? "Left" : "Right") + "Button").ToArray();
        }

        // Turns the dial of 013 one step (36 degrees, clockwise positive) per drag, along a circle round its centre.
        static string[] Turn(params int[] steps)
        {
            Func<int, string> at = k => Math.Round(540 + 200 * Math.Sin(k * Math.PI / 5)) + " " + Math.Round(960 + 200 * Math.Cos(k * Math.PI / 5));
            return Enumerable.Range(1, steps.Length - 1).Select(i => "drag " + G + "gimmick013 " + at(steps[i - 1]) + " " + at(steps[i])).ToArray();
        }

        static void Do(params string[] commands)
        {
            Assert.DoesNotContain("error:", Play.Do(commands));
        }

        static void Step(string token)
        {
            if (token.StartsWith("@")) { Do(Answers[token.Substring(1)]); Do("wait 2"); }
            else if (token[0] == 'C') { for (int i = token.Length > 1 ? token[1] - '0' : 3; i > 0; i--) Do("click Canvas/CloseButton", "wait 0.6"); }
            else if (token.Length == 1 && "LRB".Contains(token)) Do("click Canvas/FooterArea/" + (token == "L" ? "Left" : token == "R" ? "Right" : "Back") + "Button", "wait 1.5");
            else if (token == "k") Do("tap 540 950", "wait 1");
            else if (token[0] == 's') Do("click Canvas/HeaderArea/ItemBar/Viewport/Content/Slot0" + token.Substring(1), "wait 0.6");
            else if (token[0] == 'c') { int n = int.Parse(token.Substring(1).TrimEnd('+')); Do("tap " + (180 + 360 * (n % 3)) + " " + (1450 - 250 * (n / 3)), token.EndsWith("+") ? "wait 2" : "wait 1"); }
        }

        // A new game, its story and prologue, then the route up to the mark; returns the data folder.
        static string PlayTo(string mark, SystemLanguage language = SystemLanguage.English)
        {
            string dir = NewGame(language);
            foreach (var token in Route.Split(' '))
            {
                if (token == "#" + mark) return dir;
                Step(token);
            }
            throw new InvalidOperationException("no mark " + mark);
        }

        [Fact]
        public void Gimmick008_TheLampCountsOpenTheBelt_UnlockSoundFlagSaveInJapanese()
        {
            string dir = PlayTo("008", SystemLanguage.Japanese);
            Assert.True(Open("gimmick008"));
            Assert.False(SePlayed("se_gimmick"));   // the route reaches 008 before any other puzzle is solved
            Do(Answers["008"]);
            Assert.True(SePlayed("se_gimmick"));
            Assert.False(Flag("gimmick008"));   // the unlock follows about a second later
            Do("wait 2");
            Assert.True(Flag("gimmick008"));
            Assert.False(Open("gimmick008"));
            Assert.Equal("ベルトの鍵が開いた", Message());
            Assert.False(PlayerPrefs.HasKey("SGMK008"));
            Assert.Contains("gimmick008", File.ReadAllText(Path.Combine(dir, "SAVE_V1.0.0.json")));
            Do("click Canvas/CloseButton", "wait 0.6", "tap 540 1200", "wait 1");   // the pocket behind the lock
            Assert.Contains(GM.saveData.itemDatas, i => i.keyId == "item015");
        }

        [Fact]
        public void CodeLock_KeepsHalfDoneInputOnReopenAndRestart_ResetClears_WrongCodeStaysLocked()
        {
            const string B = "gimmick008/Buttons/Button";
            string dir = PlayTo("008");
            Do(Counts(B, "21"));
            Do("wait 2");
            Assert.False(Flag("gimmick008"));
            Assert.Equal(new[] { 2, 1, 0, 0 }, PlayerPrefsX.GetIntArray("SGMK008"));
            Step("C1"); Step("c3");
            Assert.Equal(new[] { "2", "1", "0", "0" }, Digits(B, 4));

            Continue(dir);
            Step("C"); Step("c3");
            Assert.Equal(new[] { "2", "1", "0", "0" }, Digits(B, 4));

            Do("click " + G + "gimmick008/ResetButton");
            Assert.Equal(new[] { "0", "0", "0", "0" }, Digits(B, 4));
            Assert.False(PlayerPrefs.HasKey("SGMK008"));

            Do(Counts(B, "4131"));   // one digit short of the answer
            Do("wait 2");
            Assert.False(Flag("gimmick008"));
            Assert.True(Open("gimmick008"));
            Do("click " + G + B + "4", "wait 2");
            Assert.True(Flag("gimmick008"));
        }

        // 009, 010 and 012 are copies of the same lock: each keeps its own half-done input across a reopen, resets, and its
        // answer opens what it locks (the area in the next cell); 009 also opens its door in the room.
        [Theory]
        [InlineData("009", 3, 6, "The door opened.", "item034")]
        [InlineData("010", 6, 6, "The lock opened.", "item025")]
        [InlineData("012", 3, 5, "The lock opened.", "item027")]
        public void CyclingLocks_KeepInputOnReopen_Reset_AnswerUnlocks(string id, int cell, int buttons, string message, string item)
        {
            PlayTo(id);
            var answer = Answers[id];
            int half = answer.Length / 2;
            Do(answer.Take(half).ToArray());
            string[] shown = Digits("gimmick" + id + "/Buttons/Button", buttons);
            Step("C1"); Step("c" + cell);
            Assert.Equal(shown, Digits("gimmick" + id + "/Buttons/Button", buttons));
            Do("click " + G + "gimmick" + id + "/ResetButton");
            Assert.False(PlayerPrefs.HasKey("SGMK" + id));
            Do(answer);   // the whole answer again, so the reset must have set every slot back
            Do("wait 2");
            Assert.True(Flag("gimmick" + id));
            Assert.Equal(message, Message());
            Assert.False(PlayerPrefs.HasKey("SGMK" + id));
            if (id == "009") Assert.Equal(0f, GameHost.Find("BaseRoom/bg_game06_02/bg_game06_02/EventArea/NumberDoor/Object").GetComponent<Image>().color.a);
            Step("C1"); Step("c" + (cell + 1));
            Assert.Contains(GM.saveData.itemDatas, i => i.keyId == item);
        }

        [Fact]
        public void Gimmick011_WrongSequenceBlinksAndStartsOver_InputNotKept_AnswerFreesTheGondola()
        {
            PlayTo("011");
            var left = GameHost.Find(G + "gimmick011/Arrows/LeftButton").GetComponent<Image>();
            Do(Arrows("RLLRRRR"));
            Assert.Equal(new Color(0.5f, 0f, 0f, 0.5f), left.color);   // the failure blink
            Do("wait 2");
            Assert.False(Flag("gimmick011"));
            Assert.Equal(Color.white, left.color);
            Do(Arrows("RL"));
            Step("C1"); Step("c6");   // the two presses are dropped with the popup
            Do(Answers["011"]);
            Do("wait 2");
            Assert.True(Flag("gimmick011"));
            Assert.True(Flag("ke021"));
            Assert.Equal("The gondola limiter is removed.", Message());
        }

        [Fact]
        public void Gimmick013_WrongNumberStaysShut_FourthStopResets_AnswerOpensTheSafe()
        {
            PlayTo("013");
            Do(Turn(0, 1, 2, 3, 2, 1, 0, -1, -2, -3, -4, -3, -2, -1, 0, 1));   // 3 right, 6 left, 1 right
            Do("wait 2");
            Assert.False(Flag("gimmick013"));
            Assert.False(SePlayed("se_emitcan"));
            Do(Turn(1, 0));   // turning back opens a fourth stop: the dial starts over from 0
            Assert.True(SePlayed("se_emitcan"));
            Assert.Equal(0f, GameHost.Find(G + "gimmick013/Dial").transform.eulerAngles.z);
            Do(Answers["013"]);
            Do("wait 2");
            Assert.True(Flag("gimmick013"));
            Assert.True(Flag("spare037"));
            Assert.Equal("The safe opened.", Message());
            Assert.False(GameHost.Find("Canvas/SparePopup").activeSelf);   // the safe's close-up is closed with it
            Step("C1"); Step("c4");
            Assert.Contains(GM.saveData.itemDatas, i => i.keyId == "item040");
        }

        // Turns a player may make: a fast sweep that skips digits between drag events (left to 6 in two sweeps), and
        // strokes begun away from the dial's mark that take it round past a whole turn (right to 4, twice across its left side).
        [Theory]
        [InlineData("0 1 2 3 4|4 0 -4|-4 -3 -2 -1 0 1")]
        [InlineData("-4 -2|-4 -2|4 3 2 1 0 -1 -2|2 1 0|0 1 2 3 4 5")]
        public void Gimmick013_FastSweepsAndTurnsPastAWholeTurn_StillOpenTheSafe(string strokes)
        {
            PlayTo("013");
            foreach (var stroke in strokes.Split('|')) Do(Turn(stroke.Split(' ').Select(int.Parse).ToArray()));
            Do("wait 2");
            Assert.True(Flag("gimmick013"));
        }

        // The lamps of spare017 (iTween fades) blink 4, 1, 3 and 2 times, the belt's code, then the round starts again.
        [Fact]
        public void Spare017_LampsBlinkTheBeltCode_ThenRepeat()
        {
            PlayTo("017");
            Do("tap 180 1450");
            var lamps = Enumerable.Range(1, 4).Select(i => GameHost.Find("Canvas/SparePopup/Container/Spares/spare017/Lamp" + i).GetComponent<Image>()).ToArray();
            var flashes = new int[4];
            var lit = new bool[4];
            string firstRound = null;
            for (float t = 0.1f; t < 10.5f; t += 0.05f)
            {
                Do("wait 0.05");
                for (int i = 0; i < 4; i++)
                {
                    bool on = lamps[i].color.a > 0.5f;
                    if (on && !lit[i]) flashes[i]++;
                    lit[i] = on;
                }
                if (firstRound == null && t >= 5.5f) firstRound = string.Concat(flashes);
            }
            Assert.Equal("4132", firstRound);
            Assert.Equal("8264", string.Concat(flashes));
        }
    }
}
