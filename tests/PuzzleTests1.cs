/*
 * Plays gimmicks 001 to 007 from a new game: each test walks a route to the room holding the
 * device, opens its popup, enters input by clicks and drags, and checks the result. Go turns the
 * compact comma-separated route language into host commands and fails on any error or
 * missing-object output, so a route that drifts from the scene stops early. Half-done input lives
 * in PlayerPrefs under SGMK plus the device number, and the unlock lands in the JSON save in the
 * data folder. Route strings must run in order, because items picked up earlier are used later.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    // Gimmicks 001-007 in their popup, opened from a room and played by clicks and drags.
    public class PuzzleTests1
    {
        const string G = "Canvas/GimmickPopup/Container/Gimmicks/";
        // From the first room into the container yard (bg_game02_01): barrel, nail, door lock, doorway.
        const string ToYard = "L,C,c3,C,s0,c0,C,c1,C,R,C,s0,c0,c4,C,c1,C";
        /// <summary>
        /// Each is appended after ToYard, so it expects the player standing in the yard with popups
        /// closed.
        /// </summary>
        const string Open001 = "c0,c4", Open003 = "c2,c4", Open004 = "c1,c4";
        /// <summary>
        /// Click counts 2, 1, 3 on the three buttons; the wrong-input test shows that clicks 3, 1,
        /// 3 are saved as the array 3, 1, 3.
        /// </summary>
        const string S001 = "gimmick001/Buttons/Button1*2,gimmick001/Buttons/Button2,gimmick001/Buttons/Button3*3";
        /// <summary>
        /// One drag near each dial, at x 240, 540 and 840, with end points deliberately off the
        /// exact angle so the 003 test can check snapping.
        /// </summary>
        const string S003 = "drag gimmick003 240 960 150 1040,drag gimmick003 540 960 650 1050,drag gimmick003 840 960 750 870";
        /// <summary>
        /// Click counts 5, 3, 1, 2, 6, 4, which the 004 test reads back as the labels 531264.
        /// </summary>
        const string S004 = "gimmick004/Buttons/Button1*5,gimmick004/Buttons/Button2*3,gimmick004/Buttons/Button3," +
                            "gimmick004/Buttons/Button4*2,gimmick004/Buttons/Button5*6,gimmick004/Buttons/Button6*4";

        /// <summary>
        /// Names not starting with Canvas are taken relative to G. These helpers hide Play's
        /// same-named ones from the using static import, and Label here reads the Text in children
        /// rather than on the object itself.
        /// </summary>
        static GameObject Obj(string path) { return GameHost.Find(path.StartsWith("Canvas") ? path : G + path); }
        static string Label(string path) { return Obj(path).GetComponentInChildren<Text>().text; }
        static string Sprite(string path) { return Obj(path).GetComponent<Image>().sprite.name; }
        /// <summary>
        /// LINQ's Last throws if there are no popups or the newest popup has no texts.
        /// </summary>
        static string Last() { return GM.popupItems.Last().popupCustomTextList.Last(); }

        // A route, comma separated: C closes every popup, cN taps room cell N,
        // L/R/B move, sN taps item slot N, "gimmickNNN/..*K" clicks a gimmick button K times, "drag gimmickNNN .." drags on it.
        static string Go(string route)
        {
            // Collects every command's output, so the two asserts at the end cover the whole
            // route.
            string output = "";
            foreach (var step in route.Split(',').Select(s => s.Trim()))
            {
                // Clicks close at most six times and stops once the button is inactive, so C does
                // nothing when no popup is open.
                if (step == "C") { for (int i = 0; i < 6 && Obj("Canvas/CloseButton").activeInHierarchy; i++) output += Play.Do("click Canvas/CloseButton", "wait 0.6"); }
                else if (step == "L" || step == "R" || step == "B") output += Play.Do("click Canvas/FooterArea/" + new[] { "LeftButton", "RightButton", "BackButton" }["LRB".IndexOf(step)], "wait 1.5");
                else if (step[0] == 'c' && char.IsDigit(step[1])) { int n = int.Parse(step.Substring(1)); output += Play.Do("tap " + (180 + 360 * (n % 3)) + " " + (1450 - 250 * (n / 3)), "wait 1"); }
                else if (step[0] == 's' && char.IsDigit(step[1])) output += Play.Do("click Canvas/HeaderArea/ItemBar/Viewport/Content/Slot0" + step.Substring(1), "wait 0.6");
                else if (step.StartsWith("drag ")) output += Play.Do("drag " + G + step.Substring(5));
                else if (step.StartsWith("gimmick"))
                {
                    var parts = step.Split('*');
                    // With no *K suffix the click happens once; otherwise K is parsed as the
                    // repeat count.
                    for (int i = 0; i < (parts.Length > 1 ? int.Parse(parts[1]) : 1); i++) output += Play.Do("click " + G + parts[0]);
                }
                else output += Play.Do(step);
            }
            Assert.DoesNotContain("error:", output);
            Assert.DoesNotContain("no object", output);
            return output;
        }

        // The unlock: the effect sound, the flag, the device's message, the half-done input dropped, the autosave written.
        static void AssertUnlocked(string dir, string id, string message)
        {
            // The flag must still be false right after the last input, because the unlock lands
            // only after the two-second wait.
            Assert.False(Flag(id));
            Go("wait 2");
            Assert.True(Flag(id));
            Assert.Contains(SeManager.Instance.GetComponents<AudioSource>(), s => s.clip.name == "se_gimmick" && s.isPlaying);
            Assert.Equal(message, Last());
            // id.Substring(7) drops the gimmick prefix, so gimmick001 checks key SGMK001; an
            // unlock leaves no saved partial input.
            Assert.False(PlayerPrefs.HasKey("SGMK" + id.Substring(7)));
            // Matches the JSON text with no space after the colon.
            Assert.Contains("\"" + id + "\":true", File.ReadAllText(Path.Combine(dir, "SAVE_V1.0.0.json")));
        }

        [Fact]
        public void Gimmick001_SymbolLock_AnswerUnlocksFirstContainer()
        {
            string dir = NewGame();
            Go(ToYard + "," + Open001);
            Assert.Equal("It is locked with symbols.", Last());
            Go(S001);
            AssertUnlocked(dir, "gimmick001", "The container is unlocked.");
            Assert.True(Flag("spare008"));
            Go("C,c3");                                                 // the container's key can be taken now
            Assert.Contains(GM.saveData.itemDatas, i => i.keyId == "item011");
        }

        [Fact]
        public void Gimmick002_TileSwaps_KeptOnReopen_AnswerUnlocks()
        {
            string dir = NewGame();
            // The ladder from the next room but one, set against the container, then up to its roof.
            Go(ToYard + ",R,C,R,C,c0,C,L,C,L,C,s0,c6,C,c7,C,c0");
            Assert.Equal("Tiles are lined up.", Last());
            Go("gimmick002/Tiles/Tile1,gimmick002/Tiles/Tile2,gimmick002/Tiles/Tile1,gimmick002/Tiles/Tile3");
            var before = Enumerable.Range(1, 4).Select(i => Obj("gimmick002/Tiles/Tile" + i).transform.position).ToArray();
            // Reading the clicks as swapping pairs, order 0,1,2,3 becomes 1,0,2,3 after
            // Tile1/Tile2, then 2,0,1,3 after Tile1/Tile3: the array saved in SGMK002.
            Assert.Equal(new[] { 2, 0, 1, 3 }, PlayerPrefsX.GetIntArray("SGMK002"));
            Go("C,c0");                                                 // a new popup puts the tiles back where they were
            Assert.Equal(before, Enumerable.Range(1, 4).Select(i => Obj("gimmick002/Tiles/Tile" + i).transform.position));
            Go("gimmick002/Tiles/Tile1,gimmick002/Tiles/Tile4");
            AssertUnlocked(dir, "gimmick002", "The lock opened.");
            Go("C,c1");
            Assert.Contains(GM.saveData.itemDatas, i => i.keyId == "item016");
        }

        [Fact]
        public void Gimmick003_ClockHandsDraggedToTheAnswer_SnapAndUnlock()
        {
            string dir = NewGame();
            Go(ToYard + "," + Open003);
            Go(S003);                                                   // sloppy drags snap to the nearest 45 degrees
            Assert.Equal(45f, Obj("gimmick003/first").transform.eulerAngles.z, 3);
            Assert.Equal(315f, Obj("gimmick003/second").transform.eulerAngles.z, 3);
            Assert.Equal(135f, Obj("gimmick003/third").transform.eulerAngles.z, 3);
            AssertUnlocked(dir, "gimmick003", "The container is unlocked.");
            Assert.True(Flag("spare010"));
        }

        [Fact]
        public void Gimmick004_AppleButtons_AnswerUnlocks_InJapanese()
        {
            string dir = NewGame(SystemLanguage.Japanese);
            Go(ToYard + "," + Open004);
            Go(S004);
            // Labels are read in button order, so each digit equals that button's click count from
            // S004.
            Assert.Equal("531264", string.Concat(Enumerable.Range(1, 6).Select(i => Label("gimmick004/Buttons/Button" + i))));
            AssertUnlocked(dir, "gimmick004", "コンテナの鍵が開いた");
            Assert.True(Flag("spare009"));
        }

        [Fact]
        public void Gimmick005_BlocksRaisedByTaps_HeightsKeptOnReopen_AnswerUnlocks()
        {
            string dir = NewGame();
            Go(ToYard + ",R,C,R,C,c6");
            Assert.Equal("There is a blueprint of a toy.", Last());
            // A drag that starts and ends on the same point acts as a tap. Block b sits at x 165 +
            // 150 * b, so block 0 is at 165 and block 5 at 915.
            string Tap(int block, int times) => string.Join(",", Enumerable.Repeat("drag gimmick005 " + (165 + 150 * block) + " 800 " + (165 + 150 * block) + " 800", times));
            Go(Tap(0, 2) + "," + Tap(1, 4) + "," + Tap(2, 1) + ",wait 1");
            // Six entries, one per block, hold the tap counts 2, 4 and 1; untouched blocks stay at
            // 0.
            Assert.Equal(new[] { 2, 4, 1, 0, 0, 0 }, PlayerPrefsX.GetIntArray("SGMK005"));
            Go("C,c6,wait 2");                                          // the new popup raises the blocks again
            // The asserted positions fit 760 + 30 per level: heights 2, 4, 1, 0 give 820, 880,
            // 790, 760.
            Assert.Equal(new[] { 820f, 880f, 790f, 760f }, Enumerable.Range(1, 4).Select(i => Obj("gimmick005/Block" + i).transform.position.y));
            // Five taps on block 3 and three on block 5 finish the answer on top of the kept
            // heights.
            Go(Tap(3, 5) + "," + Tap(5, 3));
            AssertUnlocked(dir, "gimmick005", "The lock opened.");
        }

        [Fact]
        public void Gimmick006_Switches_OnesKeptOnReopen_StillToggle_AnswerUnlocks()
        {
            string dir = NewGame();
            Go(ToYard + ",R,C,R,C,R,C,c3");
            Assert.Equal("There are 4x4 switches.", Last());
            Go("gimmick006/Grid/Button02,gimmick006/Grid/Button04");   // one right switch, one wrong
            Go("C,c3");
            // Both pressed switches come back on, the wrong one as well as the right one; the
            // untouched Button03 stays off.
            Assert.Equal("gimmick006_bt_on", Sprite("gimmick006/Grid/Button02"));
            Assert.Equal("gimmick006_bt_on", Sprite("gimmick006/Grid/Button04"));
            Assert.Equal("gimmick006_bt_off", Sprite("gimmick006/Grid/Button03"));
            Go("gimmick006/Grid/Button04");                             // one click turns a kept switch off
            Assert.Equal("gimmick006_bt_off", Sprite("gimmick006/Grid/Button04"));
            // ToString("00") zero-pads, so 3 becomes Button03, matching the grid's names.
            Go(string.Join(",", new[] { 3, 5, 7, 9, 10, 12, 15 }.Select(i => "gimmick006/Grid/Button" + i.ToString("00"))));
            AssertUnlocked(dir, "gimmick006", "The lock opened.");
        }

        [Fact]
        public void Gimmick007_Timetable_KeptOnReopen_Reset_AnswerUnlocks()
        {
            string dir = NewGame();
            // Containers 2 and 3 opened for the crowbar and the wire, the rust and the manhole lock in the office yard, down the hole.
            Go(ToYard + "," + Open004 + "," + S004 + ",wait 2,C," + Open003 + "," + S003 + ",wait 2,C,c4,C,c5,C," +
               "R,C,B,C,R,C,s0,c6,C,s0,c7,c4,C,c8,C,c9");
            Assert.Equal("There is a train timetable.", Last());
            // Button1 twice and Button4 nine times, then the popup is closed and reopened to show
            // the digits survive it.
            Go("gimmick007/Buttons/Button1*2,gimmick007/Buttons/Button4*9,C,c9");
            Assert.Equal("200900", string.Concat(Enumerable.Range(1, 6).Select(i => Label("gimmick007/Buttons/Button" + i))));
            Go("gimmick007/ResetButton");
            Assert.Equal("000000", string.Concat(Enumerable.Range(1, 6).Select(i => Label("gimmick007/Buttons/Button" + i))));
            // Reset clears the saved key as well as the labels.
            Assert.False(PlayerPrefs.HasKey("SGMK007"));
            Go("gimmick007/Buttons/Button1*2,gimmick007/Buttons/Button3,gimmick007/Buttons/Button4*9,gimmick007/Buttons/Button5*3,gimmick007/Buttons/Button6");
            AssertUnlocked(dir, "gimmick007", "The lock opened.");
        }

        // A wrong input leaves the device locked (the input is saved all the same); 001 and 004 also keep it for the
        // next popup and their reset clears it; a drag that starts off the dials turns nothing.
        [Fact]
        public void WrongInputStaysLocked_HalfDoneKeptOnReopen_ResetClearsIt()
        {
            NewGame();
            // These counts 3, 1, 3 differ from S001's 2, 1, 3 only on Button1, so the device stays
            // locked.
            Go(ToYard + "," + Open001 + ",gimmick001/Buttons/Button1*3,gimmick001/Buttons/Button2,gimmick001/Buttons/Button3*3,wait 2");
            Assert.False(Flag("gimmick001"));
            Assert.Equal(new[] { 3, 1, 3 }, PlayerPrefsX.GetIntArray("SGMK001"));
            Go("C," + Open001);
            // The reopened sprites follow the saved counts; after the reset below they return to
            // the starting set.
            Assert.Equal(new[] { "gimmick001_bt_s004", "gimmick001_bt_t001", "gimmick001_bt_c001" },
                         new[] { 1, 2, 3 }.Select(i => Sprite("gimmick001/Buttons/Button" + i)));
            Go("gimmick001/ResetButton,C," + Open001);
            Assert.Equal(new[] { "gimmick001_bt_s001", "gimmick001_bt_t004", "gimmick001_bt_c002" },
                         new[] { 1, 2, 3 }.Select(i => Sprite("gimmick001/Buttons/Button" + i)));
            Assert.False(PlayerPrefs.HasKey("SGMK001"));

            Go("C," + Open004 + ",gimmick004/Buttons/Button1*15,gimmick004/Buttons/Button2*3,wait 2,C," + Open004);
            Assert.False(Flag("gimmick004"));
            // Fifteen clicks show 5, so the digit wraps after 9: 15 mod 10 = 5.
            Assert.Equal("530000", string.Concat(Enumerable.Range(1, 6).Select(i => Label("gimmick004/Buttons/Button" + i))));
            Go("gimmick004/ResetButton,C," + Open004);
            Assert.Equal("000000", string.Concat(Enumerable.Range(1, 6).Select(i => Label("gimmick004/Buttons/Button" + i))));

            // The drag starts at y 1300, away from the dials' row at y 960, so the second hand
            // stays at 0.
            Go("C," + Open003 + ",drag gimmick003 540 1300 640 1400");
            Assert.Equal(0f, Obj("gimmick003/second").transform.eulerAngles.z);
            // Only the second drag's end changes, to 640,960, which snaps to 270 instead of S003's
            // 315, so the answer no longer matches.
            Go(S003.Replace("650 1050", "640 960") + ",wait 2");          // the second hand at 2 instead of 1
            Assert.Equal(270f, Obj("gimmick003/second").transform.eulerAngles.z, 3);
            Assert.False(Flag("gimmick003"));
        }
    }
}
