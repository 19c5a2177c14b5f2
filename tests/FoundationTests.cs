/*
 * Checks the game's groundwork outside any scene. Dictionaries must round-trip through the text
 * form of SaveDict and LoadDict. Each static table must hold one entry per non-empty line of its
 * text file and answer a missing id with null. The gesture dispatcher must call its handlers by
 * their Order and only where they accept the gesture. RoomManager must hand out a copy of a room
 * row. Tests that touch the engine first call EngineHost.Reset on a fresh directory from
 * Play.NewDataDir.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using zTap;

namespace Game.Tests
{
    // The tables and the game's own components.
    public class FoundationTests
    {
        // ---- helper: a small component for the gesture dispatcher ----

        class GestureProbe : MonoBehaviour, InputGesture
        {
            /// <summary>
            /// Shared by every probe and every test, so a test must clear it before use, as the
            /// dispatcher test does; each entry is the GameObject's name and the callback, such as
            /// "early:down".
            /// </summary>
            public static List<string> Log = new List<string>();
            public int order;
            /// <summary>
            /// IsGestureProcess returns whatever this gives; the default accepts every gesture, and
            /// the dispatcher test replaces it on one probe so that it refuses drags.
            /// </summary>
            public Func<GestureInfo, bool> allow = info => true;
            /// <summary>
            /// The dispatcher test lists late (order 2) before early (order 1) in gestures, yet
            /// expects early's down first, so calls follow this value and not the list.
            /// </summary>
            public int Order { get { return order; } }
            public bool IsGestureProcess(GestureInfo info) { return allow(info); }
            public void OnGestureDown(GestureInfo info) { Log.Add(name + ":down"); }
            public void OnGestureDrag(GestureInfo info) { Log.Add(name + ":drag"); }
            public void OnGestureUp(GestureInfo info) { Log.Add(name + ":up"); }
            public void OnGestureFlick(GestureInfo info) { Log.Add(name + ":flick"); }
        }

        // ---- dictionaries and tables ----

        [Fact]
        public void Dictionaries_SaveDictAndLoadDict_AreInverses()
        {
            // Keys with spaces and a negative int check that the text form keeps them intact.
            var bools = new Dictionary<string, bool> { { "ke002", true }, { "door open now", false } };
            var ints = new Dictionary<string, int> { { "gimmick 001 input", 3 }, { "count", -12 } };
            // The target already holds "stale", and it must be gone afterwards: loading yields
            // exactly the saved pairs.
            var boolsBack = DictionaryExtensions.LoadDict(new Dictionary<string, bool> { { "stale", true } }, bools.SaveDict());
            // A null target is accepted as well.
            var intsBack = DictionaryExtensions.LoadDict<string, int>(null, ints.SaveDict());
            Assert.Equal(bools.OrderBy(p => p.Key), boolsBack.OrderBy(p => p.Key));
            Assert.Equal(ints.OrderBy(p => p.Key), intsBack.OrderBy(p => p.Key));
            // An empty dictionary saves as the empty string, and loading that string empties even
            // a target that held an entry.
            Assert.Equal("", new Dictionary<string, bool>().SaveDict());
            Assert.Empty(DictionaryExtensions.LoadDict(new Dictionary<string, int> { { "x", 1 } }, ""));
        }

        /// <summary>
        /// Counts the non-empty lines of a table file copied beside the test binaries under
        /// Resources/Text, so blank lines, such as a trailing one, are not rows.
        /// </summary>
        static int Rows(string table)
        {
            return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Text", table + ".txt")).Count(l => l.Length > 0);
        }

        [Fact]
        public void Tables_LoadEveryRowOnce_AndMissGivesNull()
        {
            EngineHost.Reset(Play.NewDataDir());
            for (int round = 0; round < 2; round++)   // a second InitProcess reloads instead of adding
            {
                KeyItems.InitProcess(); ObjectItems.InitProcess(); RoomItems.InitProcess(); GimmickItems.InitProcess();
                HintItems.InitProcess(); SpareItems.InitProcess(); StoryItems.InitProcess();
                // Each table must hold exactly one entry per non-empty line of its file, on both
                // rounds.
                Assert.Equal(Rows("items"), KeyItems.keyItems.Count);
                Assert.Equal(Rows("objects"), ObjectItems.objectItems.Count);
                Assert.Equal(Rows("rooms"), RoomItems.roomItems.Count);
                Assert.Equal(Rows("gimmicks"), GimmickItems.gimmickItems.Count);
                Assert.Equal(Rows("hints"), HintItems.hintItems.Count);
                Assert.Equal(Rows("spares"), SpareItems.spareItems.Count);
                Assert.Equal(Rows("stories"), StoryItems.storyItems.Count);
            }
            // A hit returns the row with its fields filled; each lookup below uses an id that is
            // not in its table and must give null instead of throwing.
            Assert.Equal("bg_game01_02", RoomItems.GetRoomItemFromId("bg_game01_01").leftRoomId);
            Assert.Null(RoomItems.GetRoomItemFromId("bg_game99_99"));
            Assert.Null(ObjectItems.GetObjectItemFromId("object999"));
            Assert.Null(GimmickItems.GetGimmickItemFromId("gimmick999"));
            Assert.Null(SpareItems.GetSpareItemFromId("spare999"));
            Assert.Null(StoryItems.GetStoryItemFromId("story999"));
        }

        // ---- the game's own components ----

        [Fact]
        public void GestureDispatcher_CallsDownDragUpFlickInOrder_WhereAllowed()
        {
            EngineHost.Reset(Play.NewDataDir());
            GestureProbe.Log.Clear();
            var late = new GameObject("late").AddComponent<GestureProbe>();
            late.order = 2;
            var early = new GameObject("early").AddComponent<GestureProbe>();
            early.order = 1;
            early.allow = info => !info.IsDrag;   // takes the press, refuses everything once it is a drag
            var off = new GameObject("off").AddComponent<GestureProbe>();
            // The disabled probe never appears in the expected log, so disabled handlers get no
            // callbacks at all.
            off.enabled = false;
            new GameObject("dispatcher").AddComponent<GestureDispatcher>().gestures.AddRange(new MonoBehaviour[] { late, early, off });

            // Samples are a press at x 100, a move of 4 px, a jump of 196 px while still held, and
            // a release there. Both probes get down, early first by Order. Only late gets drag, up
            // and flick: early's allow refuses once info.IsDrag is true, and the missing early:up
            // shows it is still true at the release.
            EngineHost.SetMouse(new Vector2(100, 100), true);
            EngineHost.SetMouse(new Vector2(104, 100), true);   // held inside the drag threshold: no drag yet
            EngineHost.SetMouse(new Vector2(300, 100), true);   // a fast drag
            EngineHost.SetMouse(new Vector2(300, 100), false);
            EngineHost.Run(0.1f);
            Assert.Equal(new[] { "early:down", "late:down", "late:drag", "late:up", "late:flick" }, GestureProbe.Log);

            // A plain tap: down and up, no drag, no flick.
            GestureProbe.Log.Clear();
            // Press and release at the same point: IsDrag stays false, so early takes the up as
            // well, and with no movement there is no flick.
            EngineHost.SetMouse(new Vector2(50, 50), true);
            EngineHost.SetMouse(new Vector2(50, 50), false);
            EngineHost.Run(0.1f);
            Assert.Equal(new[] { "early:down", "late:down", "early:up", "late:up" }, GestureProbe.Log);
        }

        [Fact]
        public void RoomManager_RefreshCurrentRoomItem_GivesACopyOfTheRow()
        {
            EngineHost.Reset(Play.NewDataDir());
            RoomItems.InitProcess();
            // RefreshCurrentRoomItem looks the id up in RoomItems, which is why the table is
            // loaded just before.
            var rm = new GameObject("RoomManager").AddComponent<RoomManager>();
            rm.RefreshCurrentRoomItem("bg_game01_01");
            Assert.Equal("bg_game01_02", rm.CurrentRoomItem.leftRoomId);
            // Changing the copy must leave the table's own row as it was.
            rm.CurrentRoomItem.leftRoomId = "changed";
            Assert.Equal("bg_game01_02", RoomItems.GetRoomItemFromId("bg_game01_01").leftRoomId);
        }
    }
}
