// The "Game" scene, built in code as the Unity editor laid it out for GameManager and its parts.
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Build recreates the hierarchy GameManager and its helpers expect and assigns their inspector
    /// references. RegisterAssets must run before Build, as Boot does, so the hint button prefab
    /// can be loaded by name.
    /// </summary>
    public static class GameScene
    {
        public const int ItemSlots = 20;   // five in view; GameManager scrolls up to slot 15 (OnChangedScrollBy...)

        // Assets the scene's inspector fields point at (a prefab asset is not a scene object).
        public static void RegisterAssets()
        {
            // Registers the factory under the same name the hint controller's buttonPrefab is
            // loaded with later in Build.
            EngineHost.RegisterPrefab("SelectHintButton", HintButtonPrefab);
        }

        /// <summary>
        /// Builds a root with no parent, as a prefab asset is. The LayoutElement makes each hint
        /// row 700x150 inside the list's VerticalLayoutGroup. The two buttons call the
        /// SelectHintButton added to this same root.
        /// </summary>
        static GameObject HintButtonPrefab()
        {
            var go = Host.Build.Image("SelectHintButton", null).gameObject;
            var layout = go.AddComponent<LayoutElement>();
            layout.preferredWidth = 700f;
            layout.preferredHeight = 150f;
            var hint = go.AddComponent<SelectHintButton>();
            Host.Build.Text("TitleText", go.transform);
            Host.Build.Button("HintButton", go.transform, hint.OnClickHint);
            Host.Build.Button("AnswerButton", go.transform, hint.OnClickAnswer);
            Host.Build.Image("HintLockImage", go.transform, "icon_lock");
            Host.Build.Image("AnswerLockImage", go.transform, "icon_lock");
            return go;
        }

        /// <summary>
        /// Each dialog's content goes under a child Image named Container; GameHost.Walk looks
        /// there for a popup's open prefabs.
        /// </summary>
        static Transform Container(GameObject dialog) { return Host.Build.Image("Container", dialog.transform).transform; }

        public static void Build()
        {
            // Set first so Show reports the scene name.
            GameHost.SceneName = "Game";
            var camera = Host.Build.Node("Main Camera");
            // The MainCamera tag is what Camera.main looks up.
            camera.tag = "MainCamera";
            var mainCamera = camera.AddComponent<Camera>();
            // outputFilePath is written through reflection, so it may be non-public; it is set to
            // the persistent data folder.
            Host.Build.Set(camera.AddComponent<TransparencyCaptureToFile>(), "outputFilePath", Application.persistentDataPath);
            var effectCamera = Host.Build.Node("EffectCamera").AddComponent<Camera>();

            // Rooms are created under BaseRoom; the RoomManager comes first so it is ready when GameManager loads the save.
            var rooms = Host.Build.Node("RoomManager").AddComponent<RoomManager>();
            // BaseRoom is a scene root of its own; Walk ignores dialog-like names under it.
            rooms.BaseRoom = Host.Build.Node("BaseRoom");
            var gm = Host.Build.Node("GameManager").AddComponent<GameManager>();
            // GameManager is added to the gesture list of a dispatcher that sits on its own root
            // object.
            Host.Build.Node("GestureDispatcher").AddComponent<zTap.GestureDispatcher>().gestures.Add(gm);
            var tapEffect = Host.Build.Node("TapEffect").AddComponent<ParticleSystem>();
            var newItemEffect = Host.Build.Node("NewItemEffect").AddComponent<ParticleSystem>();

            var canvasGo = Host.Build.Node("Canvas");
            // The canvas renders against the main camera.
            canvasGo.AddComponent<Canvas>().worldCamera = mainCamera;
            var c = canvasGo.transform;

            // Header: room name and the item bar.
            var header = Host.Build.Node("HeaderArea", c, false);   // shown when play starts (GameManager.Update)
            ((RectTransform)header.transform).anchorMin = new Vector2(0f, 1f);   // a strip along the top edge
            ((RectTransform)header.transform).anchorMax = Vector2.one;
            header.AddComponent<SafeAreaBounds>();
            var roomName = Host.Build.Text("RoomNameText", header.transform);
            var bar = Host.Build.Node("ItemBar", header.transform);
            bar.AddComponent<ScrollRect>();
            var viewport = Host.Build.Node("Viewport", bar.transform);
            var content = Host.Build.Node("Content", viewport.transform);
            // Grid cells are 180 px with 20 px between columns, so slot i starts 200*i px along
            // the row: slot 5 starts at 1000.
            var grid = content.AddComponent<GridLayoutGroup>();
            grid.cellSize = new Vector2(180f, 180f);
            grid.spacing = new Vector2(20f, 0f);
            for (int i = 0; i < ItemSlots; i++)
            {
                // Slots are named Slot00 to Slot19, and each calls gm.TouchItemInList with its own
                // index. Image, Text and Frame start hidden. Show reads exactly these child names:
                // an active Image lists the slot, an active Text adds its count, an active Frame
                // marks it selected.
                var slot = Host.Build.Button("Slot" + i.ToString("00"), content.transform, gm.TouchItemInList, i).transform;
                Host.Build.Image("BackgroundImage", slot, "bg_item01");
                Host.Build.Image("Image", slot, null, false);
                Host.Build.Text("Text", slot, "", false);
                Host.Build.Image("Frame", slot, "frame_item", false);
            }
            // Both arrows get an ArrowBlinker and are handed to GameManager below.
            var arrowLeft = Host.Build.Image("ArrowLeft", bar.transform, "arrow_left").gameObject;
            arrowLeft.AddComponent<ArrowBlinker>();
            var arrowRight = Host.Build.Image("ArrowRight", bar.transform, "arrow_right").gameObject;
            arrowRight.AddComponent<ArrowBlinker>();

            // Footer: room moves, menu and hints.
            var footer = Host.Build.Node("FooterArea", c, false);
            ((RectTransform)footer.transform).anchorMin = Vector2.zero;   // a strip along the bottom edge
            ((RectTransform)footer.transform).anchorMax = new Vector2(1f, 0f);
            footer.AddComponent<SafeAreaBounds>();
            // The three move buttons are kept as GameManager's LeftButton, BackButton and
            // RightButton, which Show's moves line reads.
            var left = Host.Build.Button("LeftButton", footer.transform, gm.ButtonClickForLeft).gameObject;
            var back = Host.Build.Button("BackButton", footer.transform, gm.ButtonClickForBack).gameObject;
            var right = Host.Build.Button("RightButton", footer.transform, gm.ButtonClickForRight).gameObject;
            Host.Build.Button("MenuButton", footer.transform, gm.ButtonClickForMenu);
            Host.Build.Button("HintButton", footer.transform, gm.ButtonClickForHint);

            // Popups: the dim background, the three close-up dialogs, the message box and its [X].
            var popupBackground = Host.Build.Image("PopupBackground", c, null, false).gameObject;
            // ItemPopup's Container holds a Background group with two frames, the second hidden,
            // and an Items holder. Walk skips the Background holder, so only what is placed under
            // Items appears in the popup's open line.
            var popup1 = Host.Build.Node("ItemPopup", c, false);
            var box1 = Container(popup1);
            var frames = Host.Build.Node("Background", box1);
            Host.Build.Image("Frame01", frames.transform, "frame01");
            Host.Build.Image("Frame02", frames.transform, "frame02", false);
            Host.Build.Node("Items", box1);
            // SparePopup and GimmickPopup each have a single holder under Container, Spares and
            // Gimmicks respectively.
            var popup2 = Host.Build.Node("SparePopup", c, false);
            Host.Build.Node("Spares", Container(popup2));
            var popup3 = Host.Build.Node("GimmickPopup", c, false);
            Host.Build.Node("Gimmicks", Container(popup3));
            // MessageArea starts hidden, with Image1 off and Image2 on.
            var message = Host.Build.Node("MessageArea", c, false);
            Host.Build.Image("Image1", message.transform, "bg_message01", false);
            Host.Build.Image("Image2", message.transform, "bg_message02");
            Host.Build.Text("Text", message.transform);
            // This CloseButton sits directly on the canvas and starts hidden. It is separate from
            // the close buttons inside the menu and hint dialogs.
            var close = Host.Build.Button("CloseButton", c, gm.ButtonClickForClose, false).gameObject;

            // Menu.
            var menu = Host.Build.Image("MenuDialog", c, null, false).gameObject;
            var menuBox = Container(menu);
            Host.Build.Button("CloseButton", menuBox, gm.ButtonClickForMenuClose);
            // Kept as the menu's sound button. Walk collects the icon of this button and of the
            // top view's SoundButton whenever they are active.
            var menuSound = Host.Build.Button("SoundButton", menuBox, gm.ButtonClickForSound).gameObject;
            Host.Build.Button("HomeButton", menuBox, gm.ButtonClickForHome);
            Host.Build.Button("ReportButton", menuBox, gm.ButtonClickForReport);
            Host.Build.Button("ReviewButton", menuBox, gm.ButtonClickForReview);
            Host.Build.Button("ShareButton", menuBox, gm.ButtonClickForShare);

            // Hints: list and detail views of SelectHintController.
            var hint = Host.Build.Image("HintDialog", c, null, false).gameObject;
            var hintBox = Container(hint);
            Host.Build.Button("CloseButton", hintBox, gm.ButtonClickForHintClose);
            var scrollViews = Host.Build.Node("ScrollViews", Host.Build.Node("Items", hintBox).transform);
            var hints = scrollViews.AddComponent<SelectHintController>();
            var list = Host.Build.Node("ListView", scrollViews.transform);
            list.AddComponent<ScrollRect>();
            // Rows in the list content stack with 20 px between them, so with 150 px rows each row
            // starts 170 px below the previous one.
            Host.Build.Node("Content", Host.Build.Node("Viewport", list.transform).transform).AddComponent<VerticalLayoutGroup>().spacing = 20f;
            var detail = Host.Build.Node("DetailView", scrollViews.transform);
            detail.AddComponent<ScrollRect>();
            Host.Build.Text("Text", Host.Build.Node("Content", Host.Build.Node("Viewport", detail.transform).transform).transform);
            var hintBack = Host.Build.Button("BackButton", scrollViews.transform, hints.ButtonClickForBack, false).gameObject;
            // MessageDialog and VideoDialog are created active inside the hidden HintDialog, so
            // Walk lists both once the hint dialog opens unless something hides them.
            var message1 = Host.Build.Image("MessageDialog", scrollViews.transform).gameObject;
            var box = Container(message1);
            Host.Build.Text("Message", Host.Build.Node("MessageBlock", box).transform);
            // MessageDialog's only button calls the unlock cancel handler. VideoDialog's OK and
            // Cancel call the unlock ok and unlock cancel handlers.
            Host.Build.Button("OkButton", box, hints.ButtonClickForUnlockCancel);
            var message2 = Host.Build.Image("VideoDialog", scrollViews.transform).gameObject;
            box = Container(message2);
            Host.Build.Text("Message", Host.Build.Node("MessageBlock", box).transform);
            Host.Build.Button("OkButton", box, hints.ButtonClickForUnlockOk);
            Host.Build.Button("CancelButton", box, hints.ButtonClickForUnlockCancel);
            hints.parentView = scrollViews;
            hints.listParentView = list;
            hints.detailParentView = detail;
            // Resources.Load resolves to the factory registered in RegisterAssets; the cast
            // assumes the loaded object is a GameObject.
            hints.buttonPrefab = (GameObject)Resources.Load("SelectHintButton");
            hints.messageDialog1 = message1;
            hints.messageDialog2 = message2;
            hints.backButton = hintBack;

            // Story and ending.
            var story = Host.Build.Image("StoryDialog", c, null, false).gameObject;
            var storyBox = Container(story);
            Host.Build.Image("Image", Host.Build.Node("Background", storyBox).transform);
            var storyText = Host.Build.Text("Text", Host.Build.Node("StoryItems", storyBox).transform);
            // The StoryController writes to the Text on its own object.
            storyText.gameObject.AddComponent<StoryController>().uiText = storyText;
            // The ending dialog carries the bg_ending sprite and one home button wired to the same
            // handler as the menu's.
            var ending = Host.Build.Image("EndingDialog", c, "bg_ending", false).gameObject;
            Host.Build.Button("HomeButton", Container(ending), gm.ButtonClickForHome);

            // The game's own top view with its start and settings buttons.
            var topView = Host.Build.Image("TopView", c, "bg_top").gameObject;
            Host.Build.Button("StartButton", topView.transform, gm.ButtonClickForStart);
            Host.Build.Button("ContinueButton", topView.transform, gm.ButtonClickForContinue);
            // The top view's own SoundButton becomes gm.soundButton.
            var sound = Host.Build.Button("SoundButton", topView.transform, gm.ButtonClickForSound).gameObject;
            Host.Build.Button("FinishButton", topView.transform, gm.ButtonClickForFinish);
            Host.Build.Button("ReviewButton", topView.transform, gm.ButtonClickForReview);
            Host.Build.Button("ShareButton", topView.transform, gm.ButtonClickForShare);
            Host.Build.Button("ReportButton", topView.transform, gm.ButtonClickForReport);
            Host.Build.Button("PRButton", topView.transform, gm.ButtonClickForPR);
            Host.Build.Button("MoreAppsButton", topView.transform, gm.ButtonClickForMoreApps);
            // The init and finish confirmations share a layout: a label and OK and Cancel buttons
            // inside a Container.
            var init = Host.Build.Image("InitDialog", c, null, false).gameObject;
            box = Container(init);
            Host.Build.Text("ConstInitLabel", box);
            Host.Build.Button("OkButton", box, gm.ButtonClickForInitOk);
            Host.Build.Button("CancelButton", box, gm.ButtonClickForInitCancel);
            var finish = Host.Build.Image("FinishDialog", c, null, false).gameObject;
            box = Container(finish);
            Host.Build.Text("ConstFinishLabel", box);
            Host.Build.Button("OkButton", box, gm.ButtonClickForFinishOk);
            Host.Build.Button("CancelButton", box, gm.ButtonClickForFinishCancel);

            // Banners and the interstitial.
            var headerAd = Host.Build.Node("HeaderAdArea", c, false);
            var footerAd = Host.Build.Node("FooterAdArea", c, false);
            var menuAd = Host.Build.Node("MenuAdArea", c);
            menuAd.AddComponent<ZucksBanner>();
            var interAd = Host.Build.Node("InterAdArea", c);
            interAd.AddComponent<InterstitialAdZucks>();

            // Full-screen fade and curtain over everything.
            var fade = Host.Build.Image("FadeImage", c, null);
            // Transparent black and disabled, so the fade draws nothing at start.
            fade.color = new Color(0f, 0f, 0f, 0f);
            fade.enabled = false;
            fade.gameObject.AddComponent<FadeController>();
            // Fade and curtain are the canvas's last children, so UGUI draws them above everything
            // built earlier.
            var curtain = Host.Build.Image("Curtain", c, "curtain");
            curtain.gameObject.AddComponent<Animation>();
            // SetCanvasBounds on the canvas is given the canvas rect, with the curtain as its
            // panel.
            var bounds = canvasGo.AddComponent<SetCanvasBounds>();
            bounds.canvas = (RectTransform)c;
            bounds.panel = (RectTransform)curtain.transform;

            // References are assigned once every object exists. headerScrollContent and content
            // are the same item-bar Content, the one Show reads slots from.
            gm.HeaderArea = header;
            gm.FooterArea = footer;
            gm.popupBackground = popupBackground;
            gm.popupDialog1 = popup1;
            gm.popupDialog2 = popup2;
            gm.popupDialog3 = popup3;
            gm.MessageArea = message;
            gm.CloseButton = close;
            gm.fadeDialog1 = fade.gameObject;
            gm.soundButtonForMenu = menuSound;
            gm.topView = topView;
            gm.finishDialog = finish;
            gm.initDialog = init;
            gm.EndingDialog = ending;
            gm.StoryDialog = story;
            gm.MenuDialog = menu;
            gm.HintDialog = hint;
            gm.RoomNameText = roomName;
            gm.arrowLeft = arrowLeft;
            gm.arrowRight = arrowRight;
            gm.soundButton = sound;
            gm.headerScrollContent = (RectTransform)content.transform;
            gm.content = (RectTransform)content.transform;
            gm.effectCamera = effectCamera;
            gm.LeftButton = left;
            gm.BackButton = back;
            gm.RightButton = right;
            gm.InterAdArea = interAd;
            gm.timeForDisplayInterAd = 0.3f;   // inspector value at the timer's gate: the interstitial shows once, a second after the scene starts
            gm.HeaderAdArea = headerAd;
            gm.FooterAdArea = footerAd;
            gm.MenuAdArea = menuAd;
            // Non-public fields are set by reflection: four empty atlases and the two particle
            // systems. A wrong name throws MissingFieldException while the scene is built.
            Host.Build.Set(gm, "spriteAtlasItem", new SpriteAtlas());
            Host.Build.Set(gm, "spriteAtlasObject", new SpriteAtlas());
            Host.Build.Set(gm, "spriteAtlasBackground", new SpriteAtlas());
            Host.Build.Set(gm, "spriteAtlasParts", new SpriteAtlas());
            Host.Build.Set(gm, "tapEffect", tapEffect);
            Host.Build.Set(gm, "newItemEffect", newItemEffect);
        }
    }
}
