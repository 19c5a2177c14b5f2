/*
 * Plays the "Game" scene through Play's command strings ("click" a path, "tap" x y, "wait"
 * seconds, "key" name) and checks what the player sees and what is saved. Areas covered are launch
 * and the top view, the opening story, moving between rooms and into a sub room, closing popups,
 * and continuing and starting over. Launch, NewGame and Continue start each test and give or take
 * the data directory whose SAVE_V1.0.0.json the tests read and rewrite. The local Do adds the
 * shorthand CLOSE, LEFT, RIGHT, BACK and SEL n, and fails on any "error:" output. ClimbContainer
 * replays one fixed route that two tests share.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    // The "Game" scene's launch, new game and story, moving, popups, save and continue.
    public class GameFlowTests
    {
        /// <summary>
        /// The room the RoomManager singleton reports now; its roomId, subRoomFlag and leftRoomId
        /// are what the tests check.
        /// </summary>
        static SaveGameFree.RoomItem Room { get { return SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem; } }
        /// <summary>
        /// Uses activeInHierarchy, so an object under an inactive parent counts as hidden. Obj
        /// gives null for a missing path, as the moving test asserts, so this throws there and
        /// suits only paths that exist.
        /// </summary>
        static bool On(string path) { return Obj(path).activeInHierarchy; }
        /// <summary>
        /// Key ids of the held items, in save order.
        /// </summary>
        static string[] Items() { return GM.saveData.itemDatas.Select(i => i.keyId).ToArray(); }
        /// <summary>
        /// The trailing "0" is the first digit of a slot's name: SEL 1 clicks Slot01, and Slot +
        /// "0/Image" is Slot00's image.
        /// </summary>
        const string Slot = "Canvas/HeaderArea/ItemBar/Viewport/Content/Slot0";

        // Player's shorthand: CLOSE taps [X] while it shows; LEFT/RIGHT/BACK move and wait out the fade; SEL n taps slot n.
        static void Do(params string[] commands)
        {
            // All outputs are joined, so one check at the end catches an error from any command.
            string output = "";
            foreach (var c in commands)
            {
                // Clicks [X] only while it is active, at most 6 times, so a button that never
                // hides cannot loop forever. Each click is followed by 0.4 s, past the touch lock
                // after a popup closes; without it the next click would be ignored.
                if (c == "CLOSE") { for (int i = 0; i < 6 && On("Canvas/CloseButton"); i++) output += Play.Do("click Canvas/CloseButton", "wait 0.4"); }
                else if (c == "LEFT" || c == "RIGHT" || c == "BACK") output += Play.Do("click Canvas/FooterArea/" + c[0] + c.Substring(1).ToLower() + "Button", "wait 1.5");
                else if (c.StartsWith("SEL ")) output += Play.Do("click " + Slot + c.Substring(4));
                else output += Play.Do(c);
            }
            Assert.DoesNotContain("error:", output);
        }

        // Opens the door to the container yard, fetches the ladder, sets it and climbs onto the container (sub room).
        static void ClimbContainer()
        {
            // Every step depends on the ones before: a missed tap or a popup left open shifts all
            // later taps, so the room check at the end catches it here and not in the caller.
            Do("tap 180 1200", "CLOSE", "LEFT", "CLOSE", "tap 180 1200", "CLOSE", "SEL 1", "tap 180 1450", "wait 3", "CLOSE",
               "tap 540 1450", "CLOSE", "RIGHT", "CLOSE", "tap 180 1450", "SEL 1", "tap 540 1200", "wait 3", "CLOSE",
               "tap 540 1450", "wait 2", "CLOSE", "RIGHT", "CLOSE", "RIGHT", "CLOSE", "tap 180 1450", "CLOSE",
               "LEFT", "CLOSE", "LEFT", "CLOSE", "SEL 1", "tap 180 950", "CLOSE", "tap 540 950", "wait 1", "CLOSE");
            Assert.Equal("bg_game02_01a", Room.roomId);
        }

        [Fact]
        public void Launch_LoadsTablesAndSave_BuildsFirstRoom_ShowsTopView()
        {
            // Launch returns the data directory, used below to find the save file.
            string dir = Launch();
            Assert.Equal("bg_game01_01", Room.roomId);
            // The first room is already built under BaseRoom at launch, while the top view is
            // showing.
            Assert.NotNull(Obj("BaseRoom/bg_game01_01/bg_game01_01/EventArea"));
            Assert.True(On("Canvas/TopView"));
            foreach (var b in new[] { "Start", "Continue", "Sound", "Finish", "Review", "Share", "Report", "PR", "MoreApps" })
                Assert.True(On("Canvas/TopView/" + b + "Button"), b);
            // The header with the item bar stays hidden while the top view shows.
            Assert.False(On("Canvas/HeaderArea"));
            Assert.Empty(Items());
            // Hint data is seeded from the hint table, one entry per row in the same order.
            Assert.Equal(HintItems.hintItems.Select(h => h.hintId), GM.saveData.hintDatas.Select(h => h.hintId));
            // The save file exists right after launch, yet saveData.saved is still false.
            Assert.True(File.Exists(Path.Combine(dir, "SAVE_V1.0.0.json")));
            Assert.False(GM.saveData.saved);
        }

        [Fact]
        public void TopViewButtons_OpenLinksMailShare_ToggleSound_AskBeforeQuitting()
        {
            Launch(SystemLanguage.Japanese);
            Do("click Canvas/TopView/ReviewButton", "click Canvas/TopView/PRButton", "click Canvas/TopView/MoreAppsButton", "click Canvas/TopView/ReportButton");
            // Review, PR, more apps and report each open one URL, in click order, so index 3 is
            // the report's mail link.
            Assert.Equal(4, EngineHost.OpenedUrls.Count);
            Assert.StartsWith("mailto:", EngineHost.OpenedUrls[3]);
            Do("click Canvas/TopView/ShareButton");
            Assert.Equal("アプリをシェアする", AndroidSocialGate.LastCaption);
            // The share text carries the first URL opened, the review link.
            Assert.Contains(EngineHost.OpenedUrls[0], AndroidSocialGate.LastMessage);

            Do("click Canvas/TopView/SoundButton");
            // SOUND is true while sound is off: the music drops to volume 0 and the button shows
            // the off sprite; a second click restores the preference and the volume.
            Assert.True(PlayerPrefsX.GetBool("SOUND"));
            Assert.Equal(0f, BgmManager.Instance.CurrentAudioSource.volume);
            Assert.StartsWith("bt_sound_off", Obj("Canvas/TopView/SoundButton").GetComponent<Image>().sprite.name);
            Do("click Canvas/TopView/SoundButton");
            Assert.False(PlayerPrefsX.GetBool("SOUND"));
            Assert.Equal(1f, BgmManager.Instance.CurrentAudioSource.volume);

            Do("click Canvas/TopView/FinishButton");
            Assert.Equal("アプリを終了しますか？", Label("Canvas/FinishDialog/Container/ConstFinishLabel"));
            Do("click Canvas/FinishDialog/Container/CancelButton");
            Assert.False(On("Canvas/FinishDialog"));
            // Escape on the top view opens the same quit dialog.
            Do("key Escape");
            Assert.True(On("Canvas/FinishDialog"));
            Do("click Canvas/FinishDialog/Container/OkButton");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void NewGame_TypesOpeningStoryLineByLine_ThenPrologueMessages()
        {
            Launch();
            Do("click Canvas/TopView/StartButton", "wait 3");
            Assert.False(On("Canvas/TopView"));
            Assert.Equal("bgm_game01", BgmManager.Instance.CurrentAudioSource.clip.name);
            Assert.True(On("Canvas/StoryDialog"));
            const string text = "Canvas/StoryDialog/Container/StoryItems/Text";
            const string line1 = "On the way home, my car broke down.", line2 = "Looking for help, I wandered into an old warehouse.";
            // The first line is already fully shown after the wait.
            Assert.Equal(line1, Label(text));
            Do("tap 540 100");                                    // next line starts typing
            Assert.StartsWith(line1 + "\n\n", Label(text));
            // Shorter than both lines together, so the second is still being typed.
            Assert.True(Label(text).Length < (line1 + "\n\n" + line2).Length);
            Do("tap 540 100");                                    // a tap shows the whole line
            Assert.Equal(line1 + "\n\n" + line2, Label(text));
            Do("tap 540 100", "wait 2");                          // next page on a cleared text
            Assert.Equal("When I noticed, the gate was closed.", Label(text));
            Do("wait 2", "tap 540 100", "wait 2", "tap 540 100");  // last line typed, then the story closes
            Assert.False(On("Canvas/StoryDialog"));
            Assert.True(Flag("keop1"));

            Assert.True(On("Canvas/MessageArea/Image1"));         // narration background
            Assert.Equal("It will get dark soon.", Label("Canvas/MessageArea/Text"));
            // The prologue is a single popup holding three texts, the first showing now, and keM01
            // is set with it.
            Assert.Equal(3, GM.popupItems.Single().popupCustomTextList.Count);
            Assert.True(Flag("keM01"));
        }

        [Fact]
        public void NewGame_InJapanese_TellsStoryAndPrologueInJapanese()
        {
            Launch(SystemLanguage.Japanese);
            Do("click Canvas/TopView/StartButton", "wait 3");
            Assert.Equal("仕事の帰り道、車が故障した", Label("Canvas/StoryDialog/Container/StoryItems/Text"));
            Assert.Equal("周りはコンクリートの塀で囲まれている", Label("Canvas/MessageArea/Text"));
            // The room name in the header follows the language too.
            Assert.Equal("倉庫の前", Label("Canvas/HeaderArea/RoomNameText"));
        }

        [Fact]
        public void Moving_ArrowsFadeAndNameTheRoom_TapsLeadIntoSubRoomAndBack()
        {
            NewGame();
            Assert.Equal("Front of Warehouse", Label("Canvas/HeaderArea/RoomNameText"));
            Do("click Canvas/FooterArea/LeftButton");
            var fade = Obj("Canvas/FadeImage").GetComponent<Image>();
            // Right after the click the fade image is on and partly opaque, and the room name
            // stays blank until the fade ends.
            Assert.True(fade.enabled && fade.color.a > 0f);
            Assert.Equal("", Label("Canvas/HeaderArea/RoomNameText"));
            Do("wait 1.5");
            Assert.False(fade.enabled);
            Assert.Equal("bg_game01_02", Room.roomId);
            Assert.Equal("Waste Dump", Label("Canvas/HeaderArea/RoomNameText"));
            // The room left behind is destroyed, not just hidden.
            Assert.Null(Obj("BaseRoom/bg_game01_01"));
            // CLOSE clears any popup the new room opened; the arrows stay hidden while one is
            // open, as the popup test shows.
            Do("CLOSE", "RIGHT");
            Assert.Equal("bg_game01_01", Room.roomId);

            ClimbContainer();
            Assert.True(Room.subRoomFlag);
            Assert.Equal("On the Container", Label("Canvas/HeaderArea/RoomNameText"));
            // The sub room is a child of its parent room's object and is active only while the
            // player is in it.
            Assert.True(On("BaseRoom/bg_game02_01/bg_game02_01a"));
            // In a sub room only Back shows, not the side arrows.
            Assert.True(On("Canvas/FooterArea/BackButton") && !On("Canvas/FooterArea/LeftButton"));
            Do("BACK");
            Assert.Equal("bg_game02_01", Room.roomId);
            Assert.False(On("BaseRoom/bg_game02_01/bg_game02_01a"));
            Do("tap 180 700", "wait 1.5");                        // the yard's exit, tapped
            Assert.Equal("bg_game01_01", Room.roomId);
        }

        [Fact]
        public void Popups_CloseInOrderByCloseButton_ThenTouchIsLockedBriefly()
        {
            // With prologue: false the three prologue messages are left open, so the arrows are
            // still hidden.
            NewGame(prologue: false);
            Assert.False(On("Canvas/FooterArea/LeftButton"));
            Do("click Canvas/CloseButton");
            // Each close shows the next queued message.
            Assert.Equal("This warehouse is surrounded by fence of concrete.", Label("Canvas/MessageArea/Text"));
            Do("click Canvas/CloseButton");
            Assert.Equal("Enter the warehouse and find clues to escape.", Label("Canvas/MessageArea/Text"));
            Do("click Canvas/CloseButton");
            Assert.Empty(GM.popupItems);
            // With the queue empty, the message area, the close button and the popup background
            // all go.
            Assert.False(On("Canvas/MessageArea") || On("Canvas/CloseButton") || On("Canvas/PopupBackground"));
            Assert.True(On("Canvas/FooterArea/LeftButton"));
            Do("click Canvas/FooterArea/LeftButton", "wait 1.5");  // within 0.3 s of closing: ignored
            Assert.Equal("bg_game01_01", Room.roomId);
            Do("LEFT");
            Assert.Equal("bg_game01_02", Room.roomId);
        }

        [Fact]
        public void PlainMessage_ClosesByTap_OrFullyWhenAnItemIsSelected()
        {
            NewGame();
            // Fetches an item first, which SEL 0 needs later, then taps a spot that shows a plain
            // message, popup type 0.
            Do("tap 180 1200", "CLOSE", "LEFT", "CLOSE", "tap 540 1200");
            Assert.Equal(0, GM.popupItems.Single().popupType);
            Do("tap 900 700");                                    // anywhere: the message goes
            Assert.Empty(GM.popupItems);
            // The 0.4 s wait clears the touch lock before the same message is opened again.
            Do("wait 0.4", "tap 540 1200");
            Assert.True(On("Canvas/MessageArea"));
            Do("SEL 0");                                          // selecting an item clears the message too
            Assert.Empty(GM.popupItems);
            Assert.False(On("Canvas/MessageArea") || On("Canvas/CloseButton") || On("Canvas/PopupBackground"));
            Assert.True(On("Canvas/FooterArea/LeftButton") && On("Canvas/FooterArea/RightButton"));
        }

        [Fact]
        public void Continue_AfterRestart_RestoresSubRoomItemsFlagsAndOpenedThings()
        {
            string dir = NewGame();
            ClimbContainer();
            var items = Items();
            string file = Path.Combine(dir, "SAVE_V1.0.0.json");   // a save from an older hint table: hint099, no hint005
            // Renames hint005 to hint099 in the save text, as if the table had changed since
            // saving.
            File.WriteAllText(file, File.ReadAllText(file).Replace("\"hintId\":\"hint005\"", "\"hintId\":\"hint099\""));
            Continue(dir);
            // After loading, hint005 is back and hint099 is kept. Sorting makes the check
            // independent of where the re-added entry is placed, and the comparison then needs the
            // table's ids in ascending order.
            Assert.Equal(HintItems.hintItems.Select(h => h.hintId), GM.saveData.hintDatas.Select(h => h.hintId).Where(h => h != "hint099").OrderBy(h => h));
            // Continuing goes straight to the saved room, with no story and no popups.
            Assert.False(On("Canvas/StoryDialog"));
            Assert.Empty(GM.popupItems);
            Assert.Equal("bg_game02_01a", Room.roomId);
            Assert.True(On("BaseRoom/bg_game02_01/bg_game02_01a"));
            Assert.Equal("On the Container", Label("Canvas/HeaderArea/RoomNameText"));
            Assert.Equal(items, Items());
            // Flags set along ClimbContainer's route survive the restart.
            Assert.True(Flag("ke001") && Flag("ke025") && Flag("keM01"));
            Do("BACK");
            // Alpha 1 on the ladder spot's sprite means the placed ladder is restored as visible.
            Assert.Equal(1f, Obj("BaseRoom/bg_game02_01/bg_game02_01/EventArea/LadderSpot/Object").GetComponent<SpriteRenderer>().color.a);
            Do("tap 180 700", "wait 1.5");
            // The door opened on the way stays open: its object is inactive after returning to the
            // first room.
            Assert.False(On("BaseRoom/bg_game01_01/bg_game01_01/EventArea/Door/Object"));
        }

        [Fact]
        public void StartOver_FromGameTopView_AsksFirst_ThenWipesSaveAndTellsStoryAgain()
        {
            string dir = NewGame();
            // Takes one item, then goes home through the menu; the wait covers the change to the
            // top view.
            Do("tap 180 1200", "CLOSE", "LEFT", "CLOSE", "click Canvas/FooterArea/MenuButton", "click Canvas/MenuDialog/Container/HomeButton", "wait 3");
            Assert.True(On("Canvas/TopView"));
            Do("click Canvas/TopView/StartButton");
            // With progress saved, Start asks before wiping it.
            Assert.Contains("start over", Label("Canvas/InitDialog/Container/ConstInitLabel"));
            Do("click Canvas/InitDialog/Container/CancelButton");
            Assert.False(On("Canvas/InitDialog"));
            // Cancel keeps the one item fetched above.
            Assert.Single(Items());
            Do("click Canvas/TopView/StartButton", "click Canvas/InitDialog/Container/OkButton", "wait 3");
            Assert.True(On("Canvas/StoryDialog"));
            Assert.Empty(Items());
            Assert.Equal("bg_game01_01", Room.roomId);
            // Room, items and flags are back to those of a new game.
            Assert.False(Flag("keM02") || Flag("ke002"));
            Assert.Null(Obj("BaseRoom/bg_game01_02"));
            // The file on disk is rewritten too: the fetched item004 and the visited room are
            // gone, and only the first room remains.
            string save = File.ReadAllText(Path.Combine(dir, "SAVE_V1.0.0.json"));
            Assert.DoesNotContain("item004", save);
            Assert.DoesNotContain("\"roomId\":\"bg_game01_02\"", save);
            Assert.Contains("\"roomId\":\"bg_game01_01\"", save);

            // Right after a launch the item bar's header is still hidden; its slots follow the save all the same.
            TapThroughStory();
            ClosePopups();
            Do("tap 180 1200", "CLOSE");
            // Boot restarts the host on the same data directory, and Continue then loads the save
            // holding one item.
            Host.GameHost.Boot(dir);
            Do("click Canvas/ContinueButton", "wait 3");
            Assert.False(On("Canvas/HeaderArea"));
            // Slot 00 shows the item image and the bg_item02 background, against bg_item01 when
            // empty, as checked after starting over.
            Assert.True(Obj(Slot + "0/Image").activeSelf);
            Assert.Equal("bg_item02", Obj(Slot + "0/BackgroundImage").GetComponent<Image>().sprite.name);
            // Starting over from this top view must clear the slots as well as the save.
            Do("click Canvas/TopView/StartButton", "click Canvas/InitDialog/Container/OkButton", "wait 3");
            Assert.Empty(Items());
            Assert.False(Obj(Slot + "0/Image").activeSelf);
            Assert.Equal("bg_item01", Obj(Slot + "0/BackgroundImage").GetComponent<Image>().sprite.name);
            TapThroughStory();
            ClosePopups();
            Do("tap 180 1200", "CLOSE");
            // After fetching again, only the first slot fills.
            Assert.True(Obj(Slot + "0/Image").activeSelf);
            Assert.False(Obj(Slot + "1/Image").activeSelf);
        }
    }
}
