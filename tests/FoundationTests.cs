using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using zTap;
using static Game.Tests.Play;

namespace Game.Tests
{
    // Issues 2-6: the engine stand-in, the SDK stand-ins, the tables, the game's own components and the host.
    public class FoundationTests
    {
        // ---- helpers: small components for the engine and the gesture dispatcher ----

        class LifeProbe : MonoBehaviour
        {
            public static List<string> Log = new List<string>();
            void Awake() { Log.Add("Awake"); }
            void Start() { Log.Add("Start"); StartCoroutine(Routine()); }
            void Update() { if (!Log.Contains("Update")) Log.Add("Update"); }
            IEnumerator Routine()
            {
                Log.Add("co begin");
                yield return new WaitForSeconds(0.1f);
                Log.Add("co end");
            }
        }

        class GestureProbe : MonoBehaviour, InputGesture
        {
            public static List<string> Log = new List<string>();
            public int order;
            public Func<GestureInfo, bool> allow = info => true;
            public int Order { get { return order; } }
            public bool IsGestureProcess(GestureInfo info) { return allow(info); }
            public void OnGestureDown(GestureInfo info) { Log.Add(name + ":down"); }
            public void OnGestureDrag(GestureInfo info) { Log.Add(name + ":drag"); }
            public void OnGestureUp(GestureInfo info) { Log.Add(name + ":up"); }
            public void OnGestureFlick(GestureInfo info) { Log.Add(name + ":flick"); }
        }

        // ---- issue 2: the engine stand-in ----

        [Fact]
        public void Engine_LifeCycleCoroutineInstantiateAndOverlapPoint()
        {
            EngineHost.Reset(Play.NewDataDir());

            // Awake waits for the scene builder, then Start before the first Update; the coroutine resumes after its wait.
            LifeProbe.Log.Clear();
            EngineHost.RegisterScene("Probe", () => { new GameObject("p").AddComponent<LifeProbe>(); LifeProbe.Log.Add("built"); });
            SceneManager.LoadScene("Probe");
            Assert.Equal(new[] { "built", "Awake" }, LifeProbe.Log);
            EngineHost.Frame();
            Assert.Equal(new[] { "built", "Awake", "Start", "co begin", "Update" }, LifeProbe.Log);
            EngineHost.Run(0.2f);
            Assert.Equal("co end", LifeProbe.Log.Last());

            // Instantiate: a link inside the copied tree points at the copy, one outside stays, the list is a new one.
            var outside = new GameObject("outside");
            var room = new GameObject("room");
            var lid = new GameObject("lid");
            lid.transform.SetParent(room.transform);
            var touch = room.AddComponent<TouchEvent>();
            touch.eventItemList.Add(new EventItem { eventId = "ke002", eventLinkedObject1 = lid, eventLinkedObject2 = outside, eventMessageList = new List<string> { "a b" } });
            var copy = UnityEngine.Object.Instantiate(room);
            var item = copy.GetComponent<TouchEvent>().eventItemList.Single();
            Assert.Same(copy.transform.Find("lid").gameObject, item.eventLinkedObject1);
            Assert.NotSame(lid, item.eventLinkedObject1);
            Assert.Same(outside, item.eventLinkedObject2);
            Assert.Equal("ke002", item.eventId);
            Assert.Equal(new[] { "a b" }, item.eventMessageList);
            Assert.NotSame(touch.eventItemList[0], item);

            // OverlapPoint hits a collider on a masked layer and misses it off the mask or off the box.
            var area = new GameObject("area");
            area.layer = LayerMask.NameToLayer("MainRoom");
            area.transform.position = new Vector3(100, 100, 0);
            var box = area.AddComponent<BoxCollider2D>();
            box.size = new Vector2(50, 50);
            Assert.Same(box, Physics2D.OverlapPoint(new Vector2(110, 90), 1 << LayerMask.NameToLayer("MainRoom")));
            Assert.Null(Physics2D.OverlapPoint(new Vector2(110, 90), 1 << LayerMask.NameToLayer("SubRoom")));
            Assert.Null(Physics2D.OverlapPoint(new Vector2(130, 90), 1 << LayerMask.NameToLayer("MainRoom")));
        }

        // ---- issue 3: the save written by Saver survives a restart ----

        [Fact]
        public void Saver_SaveDuringPlay_IsRestoredAfterRestart()
        {
            string dir = NewGame();
            Play.Do("tap 180 1200", "wait 2");   // the box in the first room: ke002 gives the can opener and autosaves
            Assert.True(File.Exists(Path.Combine(dir, "SAVE_V1.0.0.json")));

            Continue(dir);
            var save = GM.saveData;
            Assert.True(save.saved);
            Assert.Equal(new[] { "item004" }, save.itemDatas.Select(i => i.keyId));
            Assert.True(save.gameBoolDatas.TryGetValueEx("ke002"));
            Assert.Contains("items: 0:item0041", Play.Do("show"));
        }

        // ---- issue 4: dictionaries and tables ----

        [Fact]
        public void Dictionaries_SaveDictAndLoadDict_AreInverses()
        {
            var bools = new Dictionary<string, bool> { { "ke002", true }, { "door open now", false } };
            var ints = new Dictionary<string, int> { { "gimmick 001 input", 3 }, { "count", -12 } };
            var boolsBack = DictionaryExtensions.LoadDict(new Dictionary<string, bool> { { "stale", true } }, bools.SaveDict());
            var intsBack = DictionaryExtensions.LoadDict<string, int>(null, ints.SaveDict());
            Assert.Equal(bools.OrderBy(p => p.Key), boolsBack.OrderBy(p => p.Key));
            Assert.Equal(ints.OrderBy(p => p.Key), intsBack.OrderBy(p => p.Key));
            Assert.Equal("", new Dictionary<string, bool>().SaveDict());
            Assert.Empty(DictionaryExtensions.LoadDict(new Dictionary<string, int> { { "x", 1 } }, ""));
        }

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
                Assert.Equal(Rows("items"), KeyItems.keyItems.Count);
                Assert.Equal(Rows("objects"), ObjectItems.objectItems.Count);
                Assert.Equal(Rows("rooms"), RoomItems.roomItems.Count);
                Assert.Equal(Rows("gimmicks"), GimmickItems.gimmickItems.Count);
                Assert.Equal(Rows("hints"), HintItems.hintItems.Count);
                Assert.Equal(Rows("spares"), SpareItems.spareItems.Count);
                Assert.Equal(Rows("stories"), StoryItems.storyItems.Count);
            }
            Assert.Equal("bg_game01_02", RoomItems.GetRoomItemFromId("bg_game01_01").leftRoomId);
            Assert.Null(RoomItems.GetRoomItemFromId("bg_game99_99"));
            Assert.Null(ObjectItems.GetObjectItemFromId("object999"));
            Assert.Null(GimmickItems.GetGimmickItemFromId("gimmick999"));
            Assert.Null(SpareItems.GetSpareItemFromId("spare999"));
            Assert.Null(StoryItems.GetStoryItemFromId("story999"));
        }

        // ---- issue 5: the game's own components ----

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
            off.enabled = false;
            new GameObject("dispatcher").AddComponent<GestureDispatcher>().gestures.AddRange(new MonoBehaviour[] { late, early, off });

            EngineHost.SetMouse(new Vector2(100, 100), true);
            EngineHost.SetMouse(new Vector2(104, 100), true);   // held inside the drag threshold: no drag yet
            EngineHost.SetMouse(new Vector2(300, 100), true);   // a fast drag
            EngineHost.SetMouse(new Vector2(300, 100), false);
            EngineHost.Run(0.1f);
            Assert.Equal(new[] { "early:down", "late:down", "late:drag", "late:up", "late:flick" }, GestureProbe.Log);

            // A plain tap: down and up, no drag, no flick.
            GestureProbe.Log.Clear();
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
            var rm = new GameObject("RoomManager").AddComponent<RoomManager>();
            rm.RefreshCurrentRoomItem("bg_game01_01");
            Assert.Equal("bg_game01_02", rm.CurrentRoomItem.leftRoomId);
            rm.CurrentRoomItem.leftRoomId = "changed";
            Assert.Equal("bg_game01_02", RoomItems.GetRoomItemFromId("bg_game01_01").leftRoomId);
        }

        [Fact]
        public void Tap_OnTouchableObjectInFirstRoom_RunsItsEvent()
        {
            NewGame();
            Assert.Contains("OnGestureDown", Play.Do("tap 900 100", "wait 1"));   // nothing touchable there
            Assert.Empty(GM.saveData.itemDatas);
            Play.Do("tap 180 1200", "wait 2");   // the box, cell 3: ke002
            Assert.Equal(new[] { "item004" }, GM.saveData.itemDatas.Select(i => i.keyId));
            Assert.Contains("You got can opener.", Play.Do("show"));
        }

        // ---- issue 6: the host builds both scenes ----

        [Fact]
        public void Host_BuildsTitleThenGameScene()
        {
            Play.Boot();
            string title = Play.Do("show");
            Assert.Contains("scene: Top", title);
            Assert.Contains("sound: on (icon bt_sound_on)", title);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<TopController>());

            string game = Play.Do("click Canvas/StartButton", "wait 2", "show");
            Assert.Contains("scene: Game", game);
            Assert.Contains("Canvas/TopView", game);
            Assert.Contains("room: bg_game01_01  left=bg_game01_02 back=- right=bg_game01_02", game);
            Assert.Null(UnityEngine.Object.FindObjectOfType<TopController>());
        }
    }
}
