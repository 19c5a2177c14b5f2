// Stands in for the editor-made room, spare and item close-up prefabs GameManager loads from "Prefabs/<id>": rooms go
// under RoomManager.BaseRoom, spares under popupDialog2 "Container/Spares", close-ups under popupDialog1 "Container/Items".
// Laid out as the scripts read them: a room root <id> holds the main rect <id> and maybe a sub room <id>a (inactive), each
// with "Canvas" (background) and "EventArea"; a spare root holds "EventArea"; a close-up root holds its state frames "1",
// "2". Each area under EventArea carries a TouchEvent, a BoxCollider2D on the layer GameManager picks (MainRoom, SubRoom,
// SparePopup, ItemPopup) and maybe an "Object" (Image, or SpriteRenderer where a key event reads one). Every parent sits at
// the origin, so an area in cell n is tapped at x = 180 + 360 * (n % 3), y = 1450 - 250 * (n / 3); close-up frames at 540 950.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// RegisterAll registers one factory per room, spare view and item close-up with EngineHost
    /// under "Prefabs/&lt;id&gt;", and each tree is built only when its factory runs. Room, Spare
    /// and CloseUp set the shared static layer before they call their fill callbacks, and Area
    /// reads it for every collider it makes, so areas are only correct when built inside one of
    /// those factories. The callbacks get an EventArea transform and add areas to it with Area,
    /// which takes event lists built by E and Msg. Obj returns an area's sprite child, so key
    /// events can link to the sprite they act on.
    /// </summary>
    public static class RoomPrefabs
    {
        /// <summary>
        /// Layer name Area gives each new collider; it holds the value the most recent factory set,
        /// not the one in place when RegisterAll ran.
        /// </summary>
        static string layer;

        public static void RegisterAll()
        {
            Room("bg_game01_01", e =>
            {
                // Cell 0 is tapped at 180 1450; the "+fade" suffix also gives the door sprite an
                // EventFader.
                Area(e, "Door", 0, "object005a+fade", E(EventType.LOOK_SPARE, "spare002"));
                // This lock list holds ke001, the same key event Lock registers for spare002
                // below.
                Area(e, "Doorway", 1, null, E(EventType.MOVE_MAIN_ROOM, "bg_game02_01", "ke001"));
                Area(e, "Box", 3, "object004a", E(EventType.KEY_EVENT, "ke002"));
                Ladder(e, "object037", "ke010");
                // The "Item" image is a direct child of the area, not its "Object", so Obj on this
                // area would not find it.
                Build.Image("Item", Area(e, "HighShelf", 5, null, E(EventType.LOOK_SPARE, "spare019")), "item018");   // the key seen up there
            });
            Room("bg_game01_02", e =>
            {
                Area(e, "Barrel", 0, "sr:object012+fade", E(EventType.KEY_EVENT, "ke003"));
                // Cell 1 is tapped at 540 1450, on the same row as the barrel.
                Area(e, "BehindBarrel", 1, "item006", E(EventType.GET_ITEM, "item006", "ke003"));
                Area(e, "Junk", 3, "item009", E(EventType.GET_ITEM, "item009"));
                Area(e, "Shelf", 4, "object010a", E(EventType.DISPLAY_MESSAGE));
            });
            Room("bg_game02_01", e =>
            {
                Area(e, "Container1", 0, "object006a", E(EventType.LOOK_SPARE, "spare008"));
                Area(e, "Container2", 1, "object007a", E(EventType.LOOK_SPARE, "spare009"));
                Area(e, "Container3", 2, "object008a", E(EventType.LOOK_SPARE, "spare010"));
                Area(e, "Inside1", 3, "item011", E(EventType.GET_ITEM, "item011", "gimmick001"));
                Area(e, "Inside2", 4, "item012", E(EventType.GET_ITEM, "item012", "gimmick004"));
                Area(e, "Inside3", 5, "item013", E(EventType.GET_ITEM, "item013", "gimmick003"));
                // Cell 6 puts the ladder spot at 180 950.
                Ladder(e, "object054", "ke025", 6);
                // The target id is the "<id>a" sub rect that Room builds from the second callback
                // below.
                Area(e, "Climb", 7, null, E(EventType.MOVE_SUB_ROOM, "bg_game02_01a"));
                // Cell 9 begins a fourth row, tapped at 180 700.
                Area(e, "Exit", 9, null, E(EventType.MOVE_MAIN_ROOM, "bg_game01_01"));
            }, e =>
            {
                // Sub room areas use the same grid positions as the main room but get the SubRoom
                // layer, and their rect starts inactive.
                Area(e, "Tiles", 0, null, E(EventType.LOOK_GIMMICK, "gimmick002"));
                Area(e, "UnderTiles", 1, "item016", E(EventType.GET_ITEM, "item016", "gimmick002"));
                // Msg appends the Japanese line to eventMessageList and the English line to
                // eventMessageListEN.
                Area(e, "Note", 3, null, Msg(E(EventType.DISPLAY_MESSAGE), "コンテナの上は見晴らしが良い", "You can see far from the container."));
            });
            Room("bg_game02_02", e =>
            {
                Area(e, "NorthDoor", 0, "object016a", E(EventType.KEY_EVENT, "ke024"));
                Area(e, "Drawer", 3, null, E(EventType.KEY_EVENT, "ke008"));
                Area(e, "DrawerInside", 4, "item024", E(EventType.GET_ITEM, "item024", "ke008"));
                Area(e, "Wall", 6, null, E(EventType.EVENT_NULL));
            });
            Room("bg_game03_01", e =>
            {
                Area(e, "Ladder", 0, "item017", E(EventType.GET_ITEM, "item017"));
                Area(e, "Cabinet", 3, "object010a+act", E(EventType.OBJECT_ACTION, "ac003"));
                Area(e, "CabinetInside", 4, "item005", E(EventType.GET_ITEM, "item005", "ac003"));
                Area(e, "Blueprint", 6, null, E(EventType.LOOK_GIMMICK, "gimmick005"));
                Area(e, "Toy", 7, "item022", E(EventType.GET_ITEM, "item022", "gimmick005"));
            });
            Room("bg_game04_01", e =>
            {
                var hook = E(EventType.GET_ITEM, "item014");
                // E always leaves eventRequirementId empty, so it is set here on the event before
                // the event is handed to Area.
                hook.eventRequirementId = "item013";   // out of reach: hooked down with the crowbar, or once ke030 is done
                Area(e, "Flashlight", 0, "item014", hook);
                Area(e, "Switches", 3, null, E(EventType.LOOK_GIMMICK, "gimmick006"));
                Area(e, "Bag", 4, "item033", E(EventType.GET_ITEM, "item033", "gimmick006"));
            });
            Room("bg_game05_01", e =>
            {
                Area(e, "Lamps", 0, null, E(EventType.LOOK_SPARE, "spare017"));
                Area(e, "Belt", 3, null, E(EventType.LOOK_GIMMICK, "gimmick008"));
                Area(e, "BeltPocket", 4, "item015", E(EventType.GET_ITEM, "item015", "gimmick008"));
            });
            Room("bg_game06_01", e =>
            {
                Area(e, "Briefcase", 0, null, E(EventType.KEY_EVENT, "ke014"));
                Area(e, "BriefcaseInside", 1, "item041", E(EventType.GET_ITEM, "item041", "ke014"));
            });
            Room("bg_game06_02", e =>
            {
                Area(e, "OfficeDoor", 0, "object015a+fade", E(EventType.LOOK_SPARE, "spare007"));
                Area(e, "OfficeInside", 1, "item020", E(EventType.GET_ITEM, "item020", "ke004"));
                Area(e, "NumberDoor", 3, "object029a", E(EventType.LOOK_GIMMICK, "gimmick009"));
                Area(e, "NumberInside", 4, "item034", E(EventType.GET_ITEM, "item034", "gimmick009"));
                Area(e, "Scale", 5, null, E(EventType.LOOK_SPARE, "spare021"));
                Area(e, "Rust", 6, "object017a+fade", E(EventType.KEY_EVENT, "ke005"));
                Area(e, "Manhole", 7, "object018a", E(EventType.LOOK_SPARE, "spare011", "ke005"));
                Area(e, "Hole", 8, null, E(EventType.MOVE_MAIN_ROOM, "bg_game09_02", "ke006"));
            });
            Room("bg_game07_01", e =>
            {
                Area(e, "Dark", 0, "object031a", E(EventType.DISPLAY_MESSAGE));
                Area(e, "DarkCorner", 1, "item039", E(EventType.GET_ITEM, "item039", "ke007"));
                Area(e, "Letters", 3, "object032a", E(EventType.DISPLAY_MESSAGE, "", "ke035"));
                Area(e, "SmallSafe", 4, null, E(EventType.KEY_EVENT, "ke035"));
            });
            Room("bg_game08_01", e =>
            {
                Area(e, "AisleEnd", 0, null, E(EventType.MOVE_SUB_ROOM, "bg_game08_01a"));
            }, e =>
            {
                Area(e, "Vent", 0, "object070a", E(EventType.LOOK_SPARE, "spare034", "ke030"));
                Area(e, "Gears", 1, null, Msg(E(EventType.DISPLAY_MESSAGE, "", "ke033", "ke034"), "歯車が回っている", "The gears are turning."));
            });
            Room("bg_game09_01", e =>
            {
                Area(e, "Web", 0, "object052a+fade", E(EventType.KEY_EVENT, "ke023"));
                Area(e, "NorthDoor", 1, "object033a+fade", E(EventType.LOOK_SPARE, "spare025", "ke023"));
                Area(e, "NorthDoorway", 2, null, E(EventType.MOVE_MAIN_ROOM, "bg_game02_02", "ke022"));
            });
            Room("bg_game09_02", e =>
            {
                Area(e, "LadderUp", 0, null, E(EventType.MOVE_MAIN_ROOM, "bg_game06_02"));
                Area(e, "AirConditioner", 3, null, E(EventType.KEY_EVENT, "ke015"));
                Area(e, "Window", 4, "object065a", E(EventType.KEY_EVENT, "ke016"));
                Area(e, "LetterLock", 6, null, E(EventType.LOOK_GIMMICK, "gimmick010"));
                Area(e, "Drum", 7, "item025", E(EventType.GET_ITEM, "item025", "gimmick010"));
                Area(e, "Timetable", 9, null, E(EventType.LOOK_GIMMICK, "gimmick007"));
                // Cell 10 is tapped at 540 700.
                Area(e, "RecycleBox", 10, "item031", E(EventType.GET_ITEM, "item031", "gimmick007"));
            });
            Room("bg_game09_03", e =>
            {
                Area(e, "Container4", 0, "object063a+fade", E(EventType.LOOK_SPARE, "spare029"));
                Area(e, "Container4Door", 1, null, E(EventType.MOVE_MAIN_ROOM, "bg_game10_01", "ke028"));
                Area(e, "Safe", 3, "object064a", E(EventType.LOOK_SPARE, "spare037"));
                Area(e, "SafeInside", 4, "item040", E(EventType.GET_ITEM, "item040", "gimmick013"));
                Area(e, "Exit", 6, "sr:object027+fade", E(EventType.LOOK_SPARE, "spare016"));
                Area(e, "ExitDoor", 7, null, E(EventType.MOVE_MAIN_ROOM, "bg_game12_01", "ke009"));
            });
            Room("bg_game10_01", e =>
            {
                Ladder(e, "object059", "ke026", 0);
                // Both events go into this area's single TouchEvent list in this order: the move
                // locked by ke027 first, then the look at spare028.
                Area(e, "Ceiling", 1, "object060a", E(EventType.MOVE_MAIN_ROOM, "bg_game11_01", "ke027"), E(EventType.LOOK_SPARE, "spare028"));
                Area(e, "LetterLock", 3, null, E(EventType.LOOK_GIMMICK, "gimmick012"));
                Area(e, "Locker", 4, "item027", E(EventType.GET_ITEM, "item027", "gimmick012"));
            });
            Room("bg_game11_01", e =>
            {
                // The cut-rope area is built first so its "Object" already exists when the rope
                // event links to it.
                var cut = Area(e, "CutRope", 0, "sr:object067+fade", E(EventType.DISPLAY_MESSAGE, "", "ke029"));
                var rope = E(EventType.KEY_EVENT, "ke029");
                // Obj finds the rope sprite that Area just created; the rope event links the rope
                // as object 1 and the cut rope as object 2.
                rope.eventLinkedObject1 = Obj(Area(e, "Rope", 1, "sr:object066+fade", rope));
                rope.eventLinkedObject2 = Obj(cut);
                Area(e, "Floor", 2, "item036", E(EventType.GET_ITEM, "item036", "ke029"));
                Area(e, "Lever", 3, "sr:object069", E(EventType.KEY_EVENT, "ke030"));
                Area(e, "Creature", 4, "sr:object074+fade", E(EventType.KEY_EVENT, "ke031"));
                Area(e, "Leftover", 5, "item032", E(EventType.GET_ITEM, "item032", "ke031"));
                Area(e, "Bars", 6, "object076a+fade", E(EventType.LOOK_SPARE, "spare033"));
                // Gives item032 as Leftover does, but locked by ke032, the key event of the
                // spare033 lock view.
                Area(e, "BeyondBars", 7, "item032", E(EventType.GET_ITEM, "item032", "ke032"));
            });
            Room("bg_game12_01", e =>
            {
                Area(e, "Sky", 0, null, Msg(E(EventType.DISPLAY_MESSAGE), "ヘリポートはすぐそこだ", "The heliport is close."));
            });
            Room("bg_game12_02", e =>
            {
                Area(e, "Chain", 0, "sr:object089", E(EventType.KEY_EVENT, "ke037"));
                Area(e, "Helicopter", 1, null, E(EventType.KEY_EVENT, "ke038"));
            });
            // The gondola layout takes cells 1, 3, 4 and 5, so the extra areas use the free cells
            // 0, 6 and 7.
            Gondola("bg_game13_01", "object057a", "ke018", e => Area(e, "PowerBox", 0, null, E(EventType.LOOK_SPARE, "spare024")));
            Gondola("bg_game13_02", "object056a", "ke019", e =>
            {
                Area(e, "Limiter", 6, null, E(EventType.LOOK_GIMMICK, "gimmick011"));
                Area(e, "Corner", 7, "item021", E(EventType.GET_ITEM, "item021"));
            });
            Gondola("bg_game13_03", "object055a", "ke020", e =>
            {
                Area(e, "Shelf", 6, "item019", E(EventType.GET_ITEM, "item019"));
                Area(e, "Box", 7, "item026", E(EventType.GET_ITEM, "item026"));
            });

            // Locked views: the event that opens the lock sets the spare's own id, so the room object's LOOK_SPARE is
            // skipped from then on and the next area (the way through, or what was inside) answers.
            Spare("spare001", e => Area(e, "Box", 4, "object004a", E(EventType.DISPLAY_MESSAGE)));
            // Lock builds a single "Lock" area in cell 4, tapped at 540 1200.
            Lock("spare002", "object005a", "ke001");
            Lock("spare007", "object015a", "ke004");
            Spare("spare008", e => Area(e, "Lock", 4, null, E(EventType.LOOK_GIMMICK, "gimmick001")));
            Spare("spare009", e => Area(e, "Lock", 4, null, E(EventType.LOOK_GIMMICK, "gimmick004")));
            Spare("spare010", e => Area(e, "Lock", 4, null, E(EventType.LOOK_GIMMICK, "gimmick003")));
            Lock("spare011", "object018a", "ke006");
            Spare("spare016", e => Area(e, "Reader", 4, null, E(EventType.KEY_EVENT, "ke009")));
            // No fill, so EventArea stays empty and LampClue adds the lamp images beside it.
            Spare("spare017", null, LampClue);
            Spare("spare019", e =>
            {
                // Suffix "Open" names the sibling area built just below.
                var change = E(EventType.OBJECT_CHANGE_STATE);
                change.eventIdSuffix = "Open";
                Area(e, "Closed", 4, null, change);
                // Both areas sit in cell 4; Open starts inactive, so a tap there reaches Closed
                // until Open is activated.
                Area(e, "Open", 4, "item018", E(EventType.GET_ITEM, "item018")).gameObject.SetActive(false);
            });
            Spare("spare021", e =>
            {
                // Each symbol carries its key event and then the matching "S" event, in that
                // order.
                Area(e, "Star", 3, "object042a", E(EventType.KEY_EVENT, "ke011"), E(EventType.KEY_EVENT, "ke011S"));
                Area(e, "Heart", 4, "object043a", E(EventType.KEY_EVENT, "ke012"), E(EventType.KEY_EVENT, "ke012S"));
                Area(e, "Teardrop", 5, "object044a", E(EventType.KEY_EVENT, "ke013"), E(EventType.KEY_EVENT, "ke013S"));
            });
            Spare("spare024", e => Area(e, "Slot", 4, "object049a", E(EventType.KEY_EVENT, "ke017")));
            Lock("spare025", "object033a", "ke022");
            Spare("spare028", e =>
            {
                var hatch = E(EventType.KEY_EVENT, "ke027");
                // The hatch event links to the hatch sprite in its own area.
                hatch.eventLinkedObject1 = Obj(Area(e, "Hatch", 4, "object060a+fade", hatch));
            });
            Lock("spare029", "object063a", "ke028");
            Lock("spare033", "object076a", "ke032");
            Spare("spare034", e =>
            {
                Area(e, "BlackSlot", 3, "object080a", E(EventType.KEY_EVENT, "ke033"));
                Area(e, "RedSlot", 5, "object079a", E(EventType.KEY_EVENT, "ke034"));
            });
            Spare("spare037", e =>
            {
                var gear = E(EventType.KEY_EVENT, "ke036");
                // Gear2 is built first so its sprite can be linked as object 2, and then Gear's
                // own sprite is linked as object 1.
                gear.eventLinkedObject2 = Obj(Area(e, "Gear2", 3, "object087a", E(EventType.DISPLAY_MESSAGE)));
                gear.eventLinkedObject1 = Obj(Area(e, "Gear", 4, "object086a", gear));
                // The dial gimmick is locked by ke036, the gear event above.
                Area(e, "Dial", 5, null, E(EventType.LOOK_GIMMICK, "gimmick013", "ke036"));
            });

            // Item close-ups: every item the player can hold is opened by AddKeyItem and the item bar.
            foreach (var n in "004 005 006 009 011 012 013 014 015 016 017 018 019 020 021 023 024 025 026 031 032 035 036 037 038 039 040 041".Split(' '))
                CloseUp("item" + n, null);
            // item022 gets two frames: frame 1 changes its state with suffix "2", and frame 2
            // turns it into item023.
            var state = E(EventType.ITEM_CHANGE_STATE);
            state.eventIdSuffix = "2";
            CloseUp("item022", state, E(EventType.ITEM_CHANGE_SELF, "item023"));
            // item022, item027, item033 and item034 are absent from the list above, so each
            // close-up id is registered once.
            CloseUp("item027", E(EventType.ITEM_DISASSEMBLE));
            CloseUp("item033", E(EventType.ITEM_SYNTHESIZE));
            CloseUp("item034", E(EventType.ITEM_SYNTHESIZE));
        }

        // An event as the inspector makes it: strings empty, lists empty, the given lock ids in eventLockIdList.
        static EventItem E(EventType type, string id = "", params string[] locks)
        {
            var e = new EventItem();
            e.eventType = type;
            e.eventId = id;
            // The chained assignment sets all four strings to empty, so none of them is left null.
            e.eventIdSuffix = e.eventRequirementId = e.eventLockId = e.eventSeName = "";
            // Copies the params array into a new list; with no lock ids the list is empty.
            e.eventLockIdList = new List<string>(locks);
            e.eventMessageList = new List<string>();
            e.eventMessageListEN = new List<string>();
            return e;
        }

        /// <summary>
        /// Adds one line per language and returns the same event, so it can wrap E inline.
        /// </summary>
        static EventItem Msg(EventItem e, string jp, string en)
        {
            e.eventMessageList.Add(jp);
            e.eventMessageListEN.Add(en);
            return e;
        }

        /// <summary>
        /// The area must have been built with a sprite; for an area made with obj null, Find
        /// returns null and reading gameObject throws.
        /// </summary>
        static GameObject Obj(Transform area) { return area.Find("Object").gameObject; }

        // One touchable area in a grid cell. obj: sprite name of its "Object" (an Image; "sr:" makes it a SpriteRenderer,
        // "+fade" adds an EventFader, "+act" an ObjectFader and the "TouchPoint" an object action moves), or null for none.
        static Transform Area(Transform eventArea, string name, int cell, string obj, params EventItem[] events)
        {
            var go = Build.Node(name, eventArea);
            // For cell 4: 180 + 360 * 1 = 540, 1450 - 250 * 1 = 1200.
            var at = new Vector3(180 + 360 * (cell % 3), 1450 - 250 * (cell / 3), 0f);
            var box = go.AddComponent<BoxCollider2D>();
            // The area node stays at the origin, so the cell position goes into the collider
            // offset and not the transform.
            box.offset = at;
            // 300 by 220 inside a 360 by 250 grid leaves a 60 px gap across and a 30 px gap down
            // between neighbouring cells.
            box.size = new Vector2(300f, 220f);
            // Reads the layer set by the factory that is building this tree.
            go.layer = LayerMask.NameToLayer(layer);
            // Events keep the order in which they were passed.
            go.AddComponent<TouchEvent>().eventItemList.AddRange(events);
            if (obj == null) return go.transform;
            // Only a final suffix counts, so one area has either a fader or an action point, never
            // both.
            bool fade = obj.EndsWith("+fade"), act = obj.EndsWith("+act");
            // For "sr:object012+fade", fade is true and obj becomes "sr:object012", which gives a
            // SpriteRenderer with sprite "object012".
            if (fade || act) obj = obj.Substring(0, obj.LastIndexOf('+'));
            var o = Build.Node("Object", go.transform);
            // The sprite sits on the same point as the collider offset.
            o.transform.localPosition = at;
            if (obj.StartsWith("sr:")) o.AddComponent<SpriteRenderer>().sprite = Build.Blank(obj.Substring(3));
            else o.AddComponent<Image>().sprite = Build.Blank(obj);
            if (fade) o.AddComponent<EventFader>();
            if (act)
            {
                o.AddComponent<ObjectFader>();
                // TouchPoint is a sibling of Object under the area, placed at the same cell point.
                Build.Node("TouchPoint", go.transform).transform.localPosition = at;
            }
            return go.transform;
        }

        // A place to set the ladder: use it (key event) or take it back (its "S" event, which hides the ladder again).
        static void Ladder(Transform e, string objectId, string keyId, int cell = 4)
        {
            // For ke010 the take-back event is "ke010S", and it links to the ladder sprite.
            var back = E(EventType.KEY_EVENT, keyId + "S");
            back.eventLinkedObject1 = Obj(Area(e, "LadderSpot", cell, "sr:" + objectId, E(EventType.KEY_EVENT, keyId), back));
        }

        static void Room(string id, Action<Transform> main, Action<Transform> sub = null)
        {
            // The factory runs lazily, so layer is set inside it and not at registration.
            EngineHost.RegisterPrefab("Prefabs/" + id, () =>
            {
                var root = Build.Node(id);
                layer = "MainRoom";
                // The main rect is built active and is named like the root.
                main(Rect(id, root.transform, true));
                if (sub != null)
                {
                    layer = "SubRoom";
                    // The sub rect is named "<id>a" and built inactive.
                    sub(Rect(id + "a", root.transform, false));
                }
                return root;
            });
        }

        static Transform Rect(string id, Transform root, bool active)
        {
            // The third argument is the active flag passed in by Room.
            var rect = Build.Node(id, root, active).transform;
            var canvas = Build.Node("Canvas", rect);
            canvas.AddComponent<Canvas>();
            // The background image takes the rect id as its sprite name.
            Build.Image("Background", canvas.transform, id);
            // The returned EventArea is the transform the fill callbacks populate.
            return Build.Node("EventArea", rect).transform;
        }

        // The three gondola stops share one layout: the panel lamp (lit once the battery is in) and three stop buttons.
        static void Gondola(string id, string lamp, string keyId, Action<Transform> more)
        {
            Room(id, e =>
            {
                // The lamp area only shows a message; its sprite is the lamp for this stop.
                Area(e, "Lamp", 1, lamp, E(EventType.DISPLAY_MESSAGE));
                // For ke018 the three stop buttons raise ke018A, ke018B and ke018C in cells 3, 4
                // and 5.
                Area(e, "Stop1", 3, null, E(EventType.KEY_EVENT, keyId + "A"));
                Area(e, "Stop2", 4, null, E(EventType.KEY_EVENT, keyId + "B"));
                Area(e, "Stop3", 5, null, E(EventType.KEY_EVENT, keyId + "C"));
                // Extra areas are added last and must avoid cells 1, 3, 4 and 5, or two colliders
                // would overlap.
                more(e);
            });
        }

        static void Spare(string id, Action<Transform> fill, Action<GameObject> extra = null)
        {
            EngineHost.RegisterPrefab("Prefabs/" + id, () =>
            {
                // The spare root is itself an Image whose sprite name is the spare id, created
                // with no parent.
                var root = Build.Image(id, null, id).gameObject;
                layer = "SparePopup";
                var events = Build.Node("EventArea", root.transform);
                // This fader sits on EventArea, the grandparent of any area's "Object", which is
                // what Lock's key event fades.
                events.AddComponent<EventFader>();
                // fill may be null, which leaves EventArea empty.
                if (fill != null) fill(events.transform);
                // extra runs after the areas, with the spare root rather than EventArea.
                if (extra != null) extra(root);
                return root;
            });
        }

        // A locked door seen close: the key event fades the view (its linked object's grandparent, the EventArea).
        static void Lock(string id, string objectSprite, string keyId)
        {
            Spare(id, e =>
            {
                var key = E(EventType.KEY_EVENT, keyId);
                // The key event links to the lock sprite it acts on.
                key.eventLinkedObject1 = Obj(Area(e, "Lock", 4, objectSprite, key));
            });
        }

        // spare017: the blinking lamps SpareController017 animates (the clue of gimmick008).
        static void LampClue(GameObject root)
        {
            // The four lamps are children of the spare root, siblings of EventArea.
            var lamps = root.AddComponent<SpareController017>();
            lamps.first = Build.Image("Lamp1", root.transform, "spare017_1").gameObject;
            lamps.second = Build.Image("Lamp2", root.transform, "spare017_2").gameObject;
            lamps.third = Build.Image("Lamp3", root.transform, "spare017_3").gameObject;
            lamps.fourth = Build.Image("Lamp4", root.transform, "spare017_4").gameObject;
        }

        // An item close-up: state frames "1" and (inactive) "2", tapped at 540 950 when they carry an event.
        static void CloseUp(string id, EventItem first, EventItem second = null)
        {
            EngineHost.RegisterPrefab("Prefabs/" + id, () =>
            {
                // A close-up root is a plain node, and its frames are direct children with no
                // EventArea in between.
                var root = Build.Node(id);
                layer = "ItemPopup";
                Frame(root.transform, id, "1", first);
                // A second frame exists only when a second event is given, and it starts inactive.
                if (second != null) Frame(root.transform, id, "2", second).gameObject.SetActive(false);
                return root;
            });
        }

        static Transform Frame(Transform root, string id, string state, EventItem e)
        {
            // With an event the frame is an Area in cell 7 with no sprite child, so its collider
            // is at 540 950; without one it is a bare node with no collider.
            var frame = e != null ? Area(root, state, 7, null, e) : Build.Node(state, root).transform;
            // The Image goes on the frame itself, with sprite id plus state, for example
            // "item0221".
            frame.gameObject.AddComponent<Image>().sprite = Build.Blank(id + state);
            return frame;
        }
    }
}
