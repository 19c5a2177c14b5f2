using System.Linq;
using System.Text;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    // Tapping things in the rooms and the item bar, played through the host like a
    // player. Rooms and touch areas: host/RoomPrefabs.cs (cell n is tapped at 180 + 360 * (n % 3), 1450 - 250 * (n / 3)).
    public class RoomEventTests
    {
        static bool Holds(string id) { return GM.saveData.itemDatas.Any(i => i.keyId == id); }
        static string Room() { return SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId; }
        static bool Shown(string path) { var go = Obj(path); return go != null && go.activeInHierarchy; }
        static string Message() { return Shown("Canvas/MessageArea") ? Label("Canvas/MessageArea/Text") : ""; }
        static string Area(string room, string area) { return "BaseRoom/" + room.Substring(0, 12) + "/" + room + "/EventArea/" + area; }

        // Commands split by ';'. CLOSE closes what is open, SEL itemNNN taps that item's slot, LEFT/RIGHT/BACK move,
        // "G gimmickNNN a b c ..." presses the gimmick's Button1 a times, Button2 b times, and so on.
        static string Run(string script)
        {
            var sb = new StringBuilder();
            foreach (var raw in script.Split(';'))
            {
                string line = raw.Trim();
                var a = line.Split(' ');
                if (line.Length == 0) continue;
                else if (line == "CLOSE") for (int i = 0; i < 4; i++) sb.Append(Play.Do("click Canvas/CloseButton", "wait 0.4"));
                else if (a[0] == "SEL") sb.Append(Play.Do("click Canvas/HeaderArea/ItemBar/Viewport/Content/Slot" + GM.saveData.itemDatas.FindIndex(i => i.keyId == a[1]).ToString("00")));
                else if (line == "LEFT" || line == "RIGHT" || line == "BACK") sb.Append(Play.Do("click Canvas/FooterArea/" + line[0] + line.Substring(1).ToLower() + "Button", "wait 1.5"));
                else if (a[0] == "G")
                    for (int b = 2; b < a.Length; b++)
                        for (int n = int.Parse(a[b]); n > 0; n--) sb.Append(Play.Do("click Canvas/GimmickPopup/Container/Gimmicks/" + a[1] + "/Buttons/Button" + (b - 1)));
                else sb.Append(Play.Do(line));
            }
            return sb.ToString();
        }

        // From the start: the can opener from the box, the hammer, the barrel broken, the warehouse key behind it.
        const string Key = "tap 180 1200; CLOSE; LEFT; CLOSE; tap 180 1200; CLOSE; SEL item009; tap 180 1450; wait 3; CLOSE; tap 540 1450; CLOSE";
        // Then through the warehouse door into the container yard (bg_game02_01).
        const string Door = "RIGHT; CLOSE; tap 180 1450; SEL item006; tap 540 1200; wait 3; CLOSE; tap 540 1450; CLOSE";

        [Fact]
        public void RoomTaps_TakeItems_ShowDescriptions_KeyEventsAndLocks()
        {
            NewGame();
            Assert.Contains("OnGestureDown", Run("tap 900 100; wait 1"));   // nothing touchable there
            Assert.Empty(GM.saveData.itemDatas);
            Run("tap 180 1200");   // the box: ke002 shows its close-up and hands over the can opener
            Assert.True(Holds("item004") && Flag("ke002"));
            Assert.Equal("You got can opener.", Message());
            Run("CLOSE; LEFT; CLOSE; tap 540 1450");   // behind the barrel: locked until ke003
            Assert.False(Holds("item006"));
            Assert.Equal("", Message());
            Run("tap 540 1200");   // the shelf: no message of its own, so its object's description
            Assert.Equal("An old shelf.", Message());
            Run("CLOSE; tap 180 1200");
            Assert.Equal("You got the hammer!", Message());
            Run("CLOSE; SEL item009; tap 180 1450; wait 3");
            Assert.Equal("You broke the barrel.", Message());
            Assert.True(Flag("ke003") && !Holds("item009"));
            Assert.False(Shown(Area("bg_game01_02", "Barrel/Object")));   // faded out
            Run("CLOSE; tap 540 1450");
            Assert.True(Holds("item006"));
            Assert.False(Shown(Area("bg_game01_02", "BehindBarrel/Object")));

            // What was taken or broken stays gone when the room is built again.
            Run("CLOSE; RIGHT; CLOSE; LEFT; CLOSE");
            Assert.Equal("bg_game01_02", Room());
            Assert.False(Shown(Area("bg_game01_02", "Junk/Object")));
            Assert.False(Shown(Area("bg_game01_02", "BehindBarrel/Object")));
            Assert.False(Shown(Area("bg_game01_02", "Barrel/Object")));
        }

        [Fact]
        public void KeyEvent_OnlyTheSelectedRightItemOpensTheDoor_InJapanese()
        {
            NewGame(SystemLanguage.Japanese);
            Run(Key + "; RIGHT; CLOSE; tap 180 1450");
            Assert.Equal("倉庫の扉だ", Message());   // the door's close-up (spare002)
            Assert.DoesNotContain("(selected)", GameHost.Show());
            Run("tap 540 1200");   // no item
            Assert.Equal("扉には鍵がかかっている", Message());
            Run("click Canvas/CloseButton; SEL item004; tap 540 1200");   // the wrong item
            Assert.Equal("扉には鍵がかかっている", Message());
            Assert.False(Flag("ke001"));
            Assert.True(Holds("item004") && Holds("item006"));
            Run("click Canvas/CloseButton; tap 540 1450");   // the doorway behind stays locked
            Assert.Equal("bg_game01_01", Room());

            Run("SEL item006; tap 540 1200; wait 3");
            Assert.Equal("倉庫の扉のカギを開けた", Message());
            Assert.True(Flag("ke001") && Flag("spare002"));
            Assert.False(Holds("item006"));
            Assert.True(Holds("item004"));
            Run("CLOSE; tap 540 1450; CLOSE");
            Assert.Equal("bg_game02_01", Room());
        }

        [Fact]
        public void CloseUps_GimmickObjectActionAndStateChange_TakenItemLeavesTheRoomView()
        {
            NewGame();
            Run(Key + ";" + Door + "; tap 180 1450; tap 540 1200");   // container 1, then its lock
            Assert.Contains("GimmickPopup [gimmick001]", GameHost.Show());

            // The cabinet (ac003) opens with a fade; a tap while it fades is ignored, the next one closes it again,
            // and what is inside can be taken only while it is open.
            Run("CLOSE; RIGHT; CLOSE; RIGHT; CLOSE; tap 180 1200; tap 180 1200");
            Assert.Equal("ac003", GM.actionItems.Single().actionCode);
            Run("wait 1.5; tap 180 1200; tap 540 1200");
            Assert.Empty(GM.actionItems);
            Assert.False(Holds("item005"));
            Run("tap 180 1200; wait 1.5; tap 540 1200");
            Assert.True(Holds("item005"));

            // The ladder set under the high shelf; its close-up (spare019) changes from closed to open, then gives the key.
            Run("CLOSE; tap 180 1450; CLOSE; LEFT; CLOSE; LEFT; CLOSE; tap 180 700; CLOSE; tap 900 1200");
            Assert.Equal("You can't reach it.", Message());
            Run("CLOSE; SEL item017; tap 540 1200; CLOSE; tap 900 1200; tap 540 1200");
            Assert.True(Shown("Canvas/SparePopup/Container/Spares/spare019/EventArea/Open"));
            Assert.False(Shown("Canvas/SparePopup/Container/Spares/spare019/EventArea/Closed"));
            Assert.True(Shown(Area("bg_game01_01", "HighShelf/Item")));
            Run("tap 540 1200");
            Assert.True(Holds("item018"));
            Assert.False(Shown(Area("bg_game01_01", "HighShelf/Item")));   // the key seen from the room goes too
            Run("CLOSE; RIGHT; CLOSE; LEFT; CLOSE");
            Assert.Equal("bg_game01_01", Room());
            Assert.False(Shown(Area("bg_game01_01", "HighShelf/Item")));
        }

        [Fact]
        public void ItemBar_SelectOpenDeselect_ChangeStateAndTakeOutInTheCloseUp()
        {
            NewGame();
            var blocks = new StringBuilder("tap 180 950");   // the blueprint (gimmick005): raise the six blocks 2 4 1 5 0 3
            int[] heights = { 2, 4, 1, 5, 0, 3 };
            for (int b = 0; b < 6; b++)
                for (int k = 0; k < heights[b]; k++)
                    blocks.Append("; drag Canvas/GimmickPopup/Container/Gimmicks/gimmick005 " + (165 + 150 * b) + " " + (760 + 30 * k) + " " + (165 + 150 * b) + " " + (760 + 30 * k) + "; wait 0.3");
            Run(Key + ";" + Door + "; RIGHT; CLOSE; RIGHT; CLOSE;" + blocks + "; wait 2; CLOSE; tap 540 950; CLOSE");
            Assert.True(Holds("item022"));
            string slot = "Canvas/HeaderArea/ItemBar/Viewport/Content/Slot01/";

            Run("SEL item022");   // select
            Assert.True(Shown(slot + "Frame"));
            Assert.False(Shown("Canvas/ItemPopup"));
            Run("SEL item022");   // the same slot again opens the close-up
            Assert.Contains("ItemPopup [item022]", GameHost.Show());
            Assert.Equal("Something is inside.", Message());
            Run("SEL item022");   // once more: deselected, close-up closed
            Assert.False(Shown(slot + "Frame"));
            Assert.False(Shown("Canvas/ItemPopup"));

            Run("SEL item022; SEL item022; tap 540 950");   // frame 1 changes the toy to its state "2"
            Assert.True(Shown("Canvas/ItemPopup/Container/Items/item022/2"));
            Assert.False(Shown("Canvas/ItemPopup/Container/Items/item022/1"));
            Run("tap 540 950");   // state 2 takes the teardrop out of it
            Assert.Equal("You disassembled stuffed toy.", Message());
            Assert.False(Holds("item022"));
            Assert.Equal("item023", GM.saveData.itemDatas[1].keyId);
            Assert.Equal("item0231", GameHost.Find(slot + "Image").GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void ItemBar_ScrollsToTheSixthItem_AndOnlyTheMatchingPairSynthesizes()
        {
            NewGame();
            Run(Key + ";" + Door + "; tap 180 1450; tap 540 1200; G gimmick001 2 1 3; wait 2; CLOSE; tap 180 1200; CLOSE" +
                "; tap 540 1450; tap 540 1200; G gimmick004 5 3 1 2 6 4; wait 2; CLOSE; tap 540 1200; CLOSE" +
                "; RIGHT; CLOSE; RIGHT; CLOSE; tap 180 1450; CLOSE; tap 180 1200; wait 1.5; tap 540 1200; CLOSE; RIGHT; CLOSE; tap 180 1200");
            Assert.Equal(5, GM.saveData.itemDatas.Count);
            Assert.Equal(0f, GM.arrowLeft.GetComponent<Image>().color.a);
            Assert.Equal(0f, GM.headerScrollContent.anchoredPosition.x);
            foreach (var b in new[] { "02", "03", "05", "07", "09", "10", "12", "15" })
                Run("click Canvas/GimmickPopup/Container/Gimmicks/gimmick006/Grid/Button" + b);
            Run("wait 2; CLOSE; tap 540 1200");   // the bait: the sixth item scrolls the bar one slot on
            Assert.Equal("item033", GM.saveData.itemDatas[5].keyId);
            Assert.Equal(-200f, GM.headerScrollContent.anchoredPosition.x);
            Assert.True(GM.arrowLeft.GetComponent<Image>().color.a > 0f && GM.arrowRight.GetComponent<Image>().color.a > 0f);   // both blink

            Run("CLOSE; LEFT; CLOSE; LEFT; CLOSE; BACK; CLOSE; RIGHT; CLOSE; tap 180 1450; SEL item011; tap 540 1200; wait 3; CLOSE" +
                "; tap 180 1200; G gimmick009 5 2 3 9 7 4; wait 2; CLOSE; tap 540 1200; CLOSE");
            Assert.True(Holds("item034"));
            Run("SEL item033; SEL item033; tap 540 950");   // the bait with itself
            Run("SEL item004; tap 540 950");   // with the can opener
            Assert.True(Holds("item033") && Holds("item034"));
            Assert.False(Holds("item035"));
            Run("SEL item034; tap 540 950");   // with the chemical
            Assert.Equal("You got the special bait!", Message());
            Assert.True(Holds("item035"));
            Assert.False(Holds("item033") || Holds("item034"));
        }

        [Fact]
        public void Crowbar_IsKeptThroughTheManholeAndTheCeilingDoor_AndGoesAfterHookingTheFlashlight()
        {
            NewGame();
            const string dial = "drag Canvas/GimmickPopup/Container/Gimmicks/gimmick003 ";
            Run(Key + ";" + Door + "; tap 540 1450; tap 540 1200; G gimmick004 5 3 1 2 6 4; wait 2; CLOSE; tap 540 1200; CLOSE" +
                "; tap 900 1450; tap 540 1200; " + dial + "240 960 140 1060; " + dial + "540 960 640 1060; " + dial + "840 960 740 860; wait 2; CLOSE; tap 900 1200; CLOSE" +
                "; RIGHT; CLOSE; RIGHT; CLOSE; tap 180 1450; CLOSE; LEFT; CLOSE; BACK; CLOSE; RIGHT; CLOSE" +   // the ladder, then 2F doors
                "; SEL item012; tap 180 950; wait 2; CLOSE; tap 540 950; SEL item013; tap 540 1200; wait 2; CLOSE; tap 900 950; CLOSE" +   // rust, manhole
                "; tap 180 700; G gimmick007 2 0 1 9 3 1; wait 2; CLOSE; tap 540 700; CLOSE; RIGHT; CLOSE" +   // container 4 key
                "; tap 180 1450; SEL item031; tap 540 1200; wait 2; CLOSE; tap 540 1450; CLOSE; SEL item017; tap 180 1450; CLOSE");
            Assert.True(Flag("ke006") && Flag("ke026"));
            Run("tap 540 1450; SEL item013; tap 540 1200; wait 2");   // the ceiling door (ke027)
            Assert.Equal("You unlocked the door.", Message());
            Assert.True(Flag("ke027"));
            Assert.True(Holds("item013"));   // its third use is still to come

            Run("CLOSE; BACK; CLOSE; LEFT; CLOSE; tap 180 1450; CLOSE; LEFT; CLOSE; BACK; CLOSE; RIGHT; CLOSE; RIGHT; CLOSE");
            Run("SEL item004; tap 180 1450");   // the flashlight is out of reach
            Assert.Equal("You can't reach it.", Message());
            Run("CLOSE; SEL item013; tap 180 1450");   // hooked down with the crowbar
            Assert.True(Holds("item014") && Flag("ke040"));
            Assert.False(Holds("item013"));
        }
    }
}
