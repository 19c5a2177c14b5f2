// Stands in for the editor-made gimmick prefabs "Prefabs/gimmick001".."gimmick013" (opened by GameManager in popupDialog3's
// "Container/Gimmicks"): each is laid out as its GimmickController0NN(Manager) reads it, inspector fields set, buttons and
// EventTriggers wired as persistent listeners. Every parent sits at the origin; positions are screen pixels (1 px = 1 world
// unit, origin bottom left) around the popup's centre (540, 960).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;
using UnityEditor.Events;

namespace Host
{
    /// <summary>
    /// Each factory returns a new root Image with no parent. RegisterAll must run before
    /// GameManager opens a gimmick, as Boot ensures.
    /// </summary>
    public static class GimmickPrefabs
    {
        public static void RegisterAll()
        {
            EngineHost.RegisterPrefab("Prefabs/gimmick001", Gimmick001);
            EngineHost.RegisterPrefab("Prefabs/gimmick002", Gimmick002);
            EngineHost.RegisterPrefab("Prefabs/gimmick003", Gimmick003);
            // The six text locks share one builder that takes a button count and the label each
            // button starts with, e.g. gimmick008 gets four buttons reading "0" and gimmick012
            // five reading "A".
            EngineHost.RegisterPrefab("Prefabs/gimmick004", () => TextLock<GimmickController004Manager, GimmickController004>("gimmick004", 6, "0"));
            EngineHost.RegisterPrefab("Prefabs/gimmick005", Gimmick005);
            EngineHost.RegisterPrefab("Prefabs/gimmick006", Gimmick006);
            EngineHost.RegisterPrefab("Prefabs/gimmick007", () => TextLock<GimmickController007Manager, GimmickController007>("gimmick007", 6, "0"));
            EngineHost.RegisterPrefab("Prefabs/gimmick008", () => TextLock<GimmickController008Manager, GimmickController008>("gimmick008", 4, "0"));
            EngineHost.RegisterPrefab("Prefabs/gimmick009", () => TextLock<GimmickController009Manager, GimmickController009>("gimmick009", 6, "0"));
            EngineHost.RegisterPrefab("Prefabs/gimmick010", () => TextLock<GimmickController010Manager, GimmickController010>("gimmick010", 6, "L"));
            EngineHost.RegisterPrefab("Prefabs/gimmick011", Gimmick011);
            EngineHost.RegisterPrefab("Prefabs/gimmick012", () => TextLock<GimmickController012Manager, GimmickController012>("gimmick012", 5, "A"));
            EngineHost.RegisterPrefab("Prefabs/gimmick013", Gimmick013);
        }

        const float CX = 540f, CY = 960f;

        // An Image object at (x, y) from the popup's centre; the sprite is a blank one of that name.
        static Image At(string name, Transform parent, float x, float y, string sprite = null)
        {
            var image = Build.Image(name, parent, sprite);
            image.transform.localPosition = new Vector3(CX + x, CY + y, 0f);
            return image;
        }

        // The Button on an object that already carries the handler's component.
        static void Click(Image image, UnityAction call)
        {
            var button = image.gameObject.AddComponent<Button>();
            button.targetGraphic = image;
            UnityEventTools.AddPersistentListener(button.onClick, call);
        }

        /// <summary>
        /// Each call adds its own entry, bound persistently to the controller's handler.
        /// GameHost.Drag calls the trigger's pointer methods, which run the entries of the matching
        /// type.
        /// </summary>
        static void Trigger(EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> call)
        {
            var entry = new EventTrigger.Entry();
            entry.eventID = type;
            UnityEventTools.AddPersistentListener(entry.callback, call);
            trigger.triggers.Add(entry);
        }

        /// <summary>
        /// Creates an empty atlas that carries only its name.
        /// </summary>
        static SpriteAtlas Atlas(string name)
        {
            var atlas = new SpriteAtlas();
            atlas.name = name;
            return atlas;
        }

        /// <summary>
        /// Three buttons at x 290, 540 and 790. Each shows the first name from its manager's select
        /// list, read right after AddComponent, so those lists must already be filled then. Button
        /// i calls OnButtonClick1, 2 or 3 on its own controller.
        /// </summary>
        static GameObject Gimmick001()
        {
            var root = Build.Image("gimmick001", null).gameObject;
            var manager = Build.Node("Buttons", root.transform).AddComponent<GimmickController001Manager>();
            manager.spriteAtlasGimmick = Atlas("gimmick001");
            string[] first = { manager.selectList1[0], manager.selectList2[0], manager.selectList3[0] };
            for (int i = 0; i < 3; i++)
            {
                var image = At("Button" + (i + 1), manager.transform, (i - 1) * 250f, 0f, first[i]);
                var ctrl = image.gameObject.AddComponent<GimmickController001>();
                ctrl.buttonImage = image;
                Click(image, i == 0 ? (UnityAction)ctrl.OnButtonClick1 : i == 1 ? (UnityAction)ctrl.OnButtonClick2 : ctrl.OnButtonClick3);
            }
            // Reset sits 300 px below the centre and calls the manager.
            Build.Button("ResetButton", root.transform, manager.OnButtonReset).transform.localPosition = new Vector3(CX, CY - 300f, 0f);
            return root;
        }

        /// <summary>
        /// Four tiles 200 px apart, centred on the popup at x 240, 440, 640 and 840, are added to
        /// buttonList in that order.
        /// </summary>
        static GameObject Gimmick002()
        {
            var root = Build.Image("gimmick002", null).gameObject;
            var manager = Build.Node("Tiles", root.transform).AddComponent<GimmickController002Manager>();
            manager.buttonList = new List<GameObject>();
            for (int i = 0; i < 4; i++)
            {
                var image = At("Tile" + (i + 1), manager.transform, (i - 1.5f) * 200f, 0f, "gimmick002_tile" + (i + 1));
                Click(image, image.gameObject.AddComponent<GimmickController002>().OnButtonClick);
                manager.buttonList.Add(image.gameObject);
            }
            return root;
        }

        // Three clock dials; a drag that begins on "firstImage"/"secondImage"/"thirdImage" (GimmickPopup colliders) turns that hand.
        static GameObject Gimmick003()
        {
            var root = Build.Image("gimmick003", null).gameObject;
            var ctrl = root.AddComponent<GimmickController003>();
            var trigger = root.AddComponent<EventTrigger>();
            root.AddComponent<GimmickClickDetector>();
            Trigger(trigger, EventTriggerType.BeginDrag, ctrl.OnBeginDrag);
            Trigger(trigger, EventTriggerType.Drag, ctrl.OnDrag);
            Trigger(trigger, EventTriggerType.EndDrag, ctrl.OnEndDrag);
            string[] names = { "first", "second", "third" };
            var hands = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                var face = Build.Image(names[i] + "Image", root.transform);
                // Touchable places each dial face in world coordinates, at x 240, 540 and 840 with
                // a 240 px square collider on the GimmickPopup layer. Each hand image sits on the
                // same centre as its face and is assigned to first, second and third in order.
                Build.Touchable(face.gameObject, CX + (i - 1) * 300f, CY, 240f, 240f, "GimmickPopup");
                hands[i] = At(names[i], root.transform, (i - 1) * 300f, 0f, "gimmick003_hand").gameObject;
            }
            ctrl.first = hands[0];
            ctrl.second = hands[1];
            ctrl.third = hands[2];
            return root;
        }

        // Six blocks raised by taps (PointerDown is added by the controller's Awake); speed and step are in pixels.
        static GameObject Gimmick005()
        {
            var root = Build.Image("gimmick005", null).gameObject;
            var trigger = root.AddComponent<EventTrigger>();
            var ctrl = root.AddComponent<GimmickController005>();
            Trigger(trigger, EventTriggerType.EndDrag, ctrl.OnEndDrag);
            ctrl.intervalPositionY = 30f;
            ctrl.speed = 450f;
            for (int i = 0; i < 6; i++)
            {
                var block = Build.Image("Block" + (i + 1), root.transform, "gimmick005_block");
                // Blocks run from x 165 to 915 at a 150 px pitch, 200 px below the centre, each
                // with a 120x160 collider. They are appended to the controller's own buttonList
                // from left to right.
                Build.Touchable(block.gameObject, CX + (i - 2.5f) * 150f, CY - 200f, 120f, 160f, "GimmickPopup");
                ctrl.buttonList.Add(block.gameObject);
            }
            return root;
        }

        static GameObject Gimmick006()
        {
            var root = Build.Image("gimmick006", null).gameObject;
            var manager = Build.Node("Grid", root.transform).AddComponent<GimmickController006Manager>();
            manager.spriteAtlasGimmick = Atlas("gimmick006");
            for (int i = 0; i < 16; i++)
            {
                // Sixteen buttons form a 4x4 grid at a 160 px pitch, filled row by row from the
                // top left: Button01 sits at (-240, +240) from the centre and Button16 at (+240,
                // -240). Every button starts with the manager's off sprite name.
                var image = At("Button" + (i + 1).ToString("00"), manager.transform, (i % 4 - 1.5f) * 160f, (1.5f - i / 4) * 160f, manager.buttonOffFileName);
                var ctrl = image.gameObject.AddComponent<GimmickController006>();
                ctrl.buttonImage = image;
                Click(image, ctrl.OnButtonClick);
            }
            // Reset is 400 px below the centre.
            Build.Button("ResetButton", root.transform, manager.OnButtonReset).transform.localPosition = new Vector3(CX, CY - 400f, 0f);
            return root;
        }

        // The cycling locks 004, 007, 008, 009, 010, 012: buttons "Button1".. under the manager, each with a child "Text".
        static GameObject TextLock<TManager, TButton>(string name, int count, string first) where TManager : MonoBehaviour where TButton : MonoBehaviour
        {
            var root = Build.Image(name, null).gameObject;
            var manager = Build.Node("Buttons", root.transform).AddComponent<TManager>();
            for (int i = 0; i < count; i++)
            {
                var image = At("Button" + (i + 1), manager.transform, (i - (count - 1) / 2f) * 150f, 0f);
                var ctrl = image.gameObject.AddComponent<TButton>();
                Build.Set(ctrl, "buttonText", Build.Text("Text", image.transform, first));
                Click(image, (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), ctrl, "OnButtonClick"));
            }
            Build.Button("ResetButton", root.transform, (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), manager, "OnButtonReset"))
                .transform.localPosition = new Vector3(CX, CY - 300f, 0f);
            return root;
        }

        static GameObject Gimmick011()
        {
            var root = Build.Image("gimmick011", null).gameObject;
            var manager = Build.Node("Arrows", root.transform).AddComponent<GimmickController011Manager>();
            for (int i = 0; i < 2; i++)
            {
                // Two buttons 300 px apart, at x 390 and 690, show the manager's first and second
                // select-list names.
                var image = At(i == 0 ? "LeftButton" : "RightButton", manager.transform, (i - 0.5f) * 300f, 0f, manager.selectList[i]);
                var ctrl = image.gameObject.AddComponent<GimmickController011>();
                ctrl.buttonImage = image;
                Click(image, ctrl.OnButtonClick);
            }
            return root;
        }

        // The combination dial: every pointer event on the root's EventTrigger turns "Dial" about its centre.
        static GameObject Gimmick013()
        {
            var root = Build.Image("gimmick013", null).gameObject;
            var ctrl = root.AddComponent<GimmickController013>();
            var trigger = root.AddComponent<EventTrigger>();
            // All five pointer events are routed, matching the sequence GameHost.Drag sends: down,
            // begin, drag, end, up.
            Trigger(trigger, EventTriggerType.PointerDown, ctrl.OnPointerDown);
            Trigger(trigger, EventTriggerType.BeginDrag, ctrl.OnBeginDrag);
            Trigger(trigger, EventTriggerType.Drag, ctrl.OnDrag);
            Trigger(trigger, EventTriggerType.EndDrag, ctrl.OnEndDrag);
            Trigger(trigger, EventTriggerType.PointerUp, ctrl.OnPointerUp);
            // The dial and its tap overlay share the centre. The overlay starts hidden, and the
            // description sits 350 px below the centre.
            ctrl.dial = At("Dial", root.transform, 0f, 0f, "gimmick013_dial").gameObject;
            ctrl.dialTap = At("DialTap", root.transform, 0f, 0f, "gimmick013_dial_tap").gameObject;
            ctrl.dialTap.SetActive(false);
            ctrl.dialDescription = At("DialDescription", root.transform, 0f, -350f, "gimmick013_description").gameObject;
            return root;
        }
    }
}
