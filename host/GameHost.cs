// The host's game runner: boots the scenes and plays one player command at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Commands that act on the game advance the engine a little afterwards, so their effects have
    /// played out before the transcript is returned.
    /// </summary>
    public static class GameHost
    {
        /// <summary>
        /// Set by a scene's Build method (the Game scene sets "Game") and printed as the first line
        /// of Show.
        /// </summary>
        public static string SceneName { get; internal set; } = "";

        /// <summary>
        /// Resets the engine for the data folder before anything else, then sets language and
        /// screen; a missing safe area means the whole screen. Scene builders and prefab factories
        /// are registered before Top is loaded, so loading and the first simulated second can build
        /// scenes and open prefabs by name.
        /// </summary>
        public static void Boot(string dataDir, SystemLanguage language = SystemLanguage.English, Rect? safeArea = null)
        {
            EngineHost.Reset(dataDir);
            EngineHost.Language = language;
            EngineHost.SetScreen(Screen.width, Screen.height, safeArea ?? new Rect(0, 0, Screen.width, Screen.height));
            EngineHost.RegisterScene("Top", TopScene.Build);
            EngineHost.RegisterScene("Game", GameScene.Build);
            GameScene.RegisterAssets();
            RoomPrefabs.RegisterAll();
            GimmickPrefabs.RegisterAll();
            SceneManager.LoadScene("Top");
            EngineHost.Run(1f);
        }

        /// <summary>
        /// Tees Console.Out and Console.Error into one buffer, so output still reaches the real
        /// console and is also returned as the command's transcript.
        /// </summary>
        public static string Do(string commandLine)
        {
            var captured = new StringWriter();
            var stdout = Console.Out;
            var stderr = Console.Error;
            Console.SetOut(new Tee(stdout, captured));
            Console.SetError(new Tee(stderr, captured));
            try
            {
                // A null separator splits on any whitespace, and empty entries are dropped: "  tap
                // 10 20 " becomes tap, 10, 20.
                Run(commandLine.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                // Any exception becomes an error line in the transcript, including a missing
                // argument or an unparsable number, and Do itself returns normally.
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
                var frames = (e.StackTrace ?? "").Split('\n');
                // Prints at most the first three stack frames.
                for (int i = 0; i < frames.Length && i < 3; i++) Console.WriteLine("  " + frames[i].Trim());
            }
            finally
            {
                // Flushes first so nothing stays buffered in the tee, then restores the original
                // writers, even after an exception.
                Console.Out.Flush();
                Console.SetOut(stdout);
                Console.SetError(stderr);
            }
            return captured.ToString();
        }

        /// <summary>
        /// Uses the invariant culture, so "0.5" parses the same under every system locale. A bad
        /// number throws FormatException, which Do reports.
        /// </summary>
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>
        /// A command missing an argument throws IndexOutOfRangeException on a[1] and the like,
        /// which Do turns into an error line.
        /// </summary>
        static void Run(string[] a)
        {
            if (a.Length == 0) return;
            // Command names match case-insensitively.
            switch (a[0].ToLowerInvariant())
            {
                case "click":
                    {
                        // Checks run in this order: found, active in hierarchy, has a Button,
                        // interactable. The first failure prints its reason and returns, skipping
                        // the engine run and the quit report. A click calls onClick directly, with
                        // no pointer events or hit testing.
                        var go = Find(a[1]);
                        if (go == null) { Console.WriteLine("no object " + a[1]); return; }
                        if (!go.activeInHierarchy) { Console.WriteLine("inactive " + a[1]); return; }
                        var button = go.GetComponent<Button>();
                        if (button == null) { Console.WriteLine("not a button " + a[1]); return; }
                        if (!button.interactable) { Console.WriteLine("not interactable " + a[1]); return; }
                        Console.WriteLine("clicked " + a[1]);
                        button.onClick.Invoke();
                        EngineHost.Run(0.1f);
                        break;
                    }
                case "tap":
                    {
                        // Coordinates are screen pixels. Press and release are set in two separate
                        // frames, so code reading Input sees a press and then a release.
                        var p = new Vector2(F(a[1]), F(a[2]));
                        Console.WriteLine("tapped " + a[1] + " " + a[2]);
                        EngineHost.SetMouse(p, true);
                        EngineHost.Frame();
                        EngineHost.SetMouse(p, false);
                        EngineHost.Frame();
                        EngineHost.Run(0.1f);
                        break;
                    }
                case "drag":
                    Drag(a[1], new Vector2(F(a[2]), F(a[3])), new Vector2(F(a[4]), F(a[5])));
                    break;
                case "key":
                    {
                        // Enum parsing ignores case, so "escape" gives KeyCode.Escape. An unknown
                        // name throws ArgumentException.
                        var key = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
                        Console.WriteLine("pressed " + key);
                        EngineHost.PressKey(key);
                        EngineHost.Frame();
                        EngineHost.Run(0.1f);
                        break;
                    }
                case "wait":
                    EngineHost.Run(F(a[1]));
                    Console.WriteLine("waited " + a[1] + " s");
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                // Only prints; ending the session is left to whoever calls Do.
                case "quit":
                    Console.WriteLine("bye");
                    break;
                default:
                    Console.WriteLine("unknown command " + a[0] + " (click PATH, tap X Y, drag PATH X1 Y1 X2 Y2, key NAME, wait SECONDS, show, quit)");
                    break;
            }
            // Reached only when the command ran to its end, so a refused click or drag never
            // reports a quit.
            if (EngineHost.QuitRequested) Console.WriteLine("application quit");
        }

        // A finger drag: the pointer events go to the EventTrigger on PATH, and Input sees the same finger.
        static void Drag(string path, Vector2 from, Vector2 to)
        {
            var go = Find(path);
            if (go == null) { Console.WriteLine("no object " + path); return; }
            if (!go.activeInHierarchy) { Console.WriteLine("inactive " + path); return; }
            var trigger = go.GetComponent<EventTrigger>();
            if (trigger == null) { Console.WriteLine("no EventTrigger on " + path); return; }
            Console.WriteLine("dragged " + path + " from " + from.x + " " + from.y + " to " + to.x + " " + to.y);
            // The event data has no EventSystem and is reused for every event of the drag, so
            // position and delta carry over from one event to the next as one finger's would.
            var data = new PointerEventData(null);
            data.position = from;
            data.pressPosition = from;
            EngineHost.SetMouse(from, true);
            trigger.OnPointerDown(data);
            EngineHost.Frame();
            // A zero-length drag sends only pointer down and up, with no drag events.
            if (from != to)
            {
                trigger.OnBeginDrag(data);
                EngineHost.Frame();
                const int steps = 5;
                // Moves in five equal steps. From (0,0) to (100,0) gives positions 20, 40, 60, 80,
                // 100, each with delta (20,0), because delta is taken against the previous
                // position before that position is overwritten.
                for (int i = 1; i <= steps; i++)
                {
                    var p = Vector2.Lerp(from, to, (float)i / steps);
                    data.delta = p - data.position;
                    data.position = p;
                    EngineHost.SetMouse(p, true);
                    trigger.OnDrag(data);
                    EngineHost.Frame();
                }
                trigger.OnEndDrag(data);
                EngineHost.Frame();
            }
            // Release happens at the end point after OnEndDrag, and then a tenth of a second runs.
            EngineHost.SetMouse(to, false);
            trigger.OnPointerUp(data);
            EngineHost.Frame();
            EngineHost.Run(0.1f);
        }

        // PATH is the object path from a scene root; "Name#2" is the third object of that name at that level
        // (e.g. the rows of a list); an active match wins over an inactive one.
        public static GameObject Find(string path)
        {
            // The first segment is matched among the scene roots; each later segment among the
            // children of every object the previous segment matched.
            var level = new List<Transform>();
            foreach (var root in EngineHost.RootObjects) if (root != null) level.Add(root.transform);
            var segments = path.Split('/');
            for (int i = 0; i < segments.Length; i++)
            {
                string name = segments[i];
                // A suffix counts as an index only when '#' is not the first character and the
                // rest parses as an int; "Row#x" stays a plain name.
                int index, hash = name.LastIndexOf('#');
                if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index)) name = name.Substring(0, hash);
                else index = -1;
                var candidates = new List<List<Transform>>();
                // Children are grouped per parent, so the index counts within each parent
                // separately: "List/Row#1" picks the second Row under every List.
                if (i == 0) candidates.Add(level);
                else foreach (var t in level) { var children = new List<Transform>(); foreach (Transform c in t) children.Add(c); candidates.Add(children); }
                level = new List<Transform>();
                foreach (var group in candidates)
                {
                    // seen only advances on name matches, because the name test runs first.
                    int seen = 0;
                    foreach (var t in group)
                        if (t.name == name && (index < 0 || seen++ == index)) level.Add(t);
                }
            }
            // With several matches left, the first active one wins, otherwise the first match; no
            // match gives null.
            foreach (var t in level) if (t.gameObject.activeInHierarchy) return t.gameObject;
            return level.Count > 0 ? level[0].gameObject : null;
        }

        /// <summary>
        /// Joins names from the scene root down with '/', the form Find accepts (without any #n
        /// index), so paths printed by Show can be reused in click.
        /// </summary>
        static string PathOf(Transform t)
        {
            string path = t.name;
            for (var p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
            return path;
        }

        /// <summary>
        /// Returns '-' for no sprite, then the sprite's name, then its texture's name, and '?'
        /// otherwise.
        /// </summary>
        static string SpriteName(Sprite s)
        {
            if (s == null) return "-";
            if (!string.IsNullOrEmpty(s.name)) return s.name;
            return s.texture != null ? s.texture.name : "?";
        }

        /// <summary>
        /// Escapes newlines so each text stays on one transcript line.
        /// </summary>
        static string Quote(string s) { return "\"" + s.Replace("\n", "\\n") + "\""; }

        // The text dump: what a player would see, in a few lines.
        public static string Show()
        {
            var sb = new StringBuilder();
            sb.AppendLine("scene: " + SceneName);
            var dialogs = new List<string>();
            var texts = new List<string>();
            var icons = new List<string>();
            // Inactive roots are skipped here. Walk skips any inactive object below them together
            // with its whole subtree.
            foreach (var root in EngineHost.RootObjects)
            {
                if (root == null || !root.activeInHierarchy) continue;
                Walk(root.transform, dialogs, texts, icons);
            }
            sb.AppendLine("open: " + (dialogs.Count == 0 ? "-" : string.Join(", ", dialogs)));
            foreach (var t in texts) sb.AppendLine("  " + t);
            // A true SOUND preference prints as sound off. The icon list holds the sprite name of
            // every active SoundButton that Walk found.
            sb.AppendLine("sound: " + (PlayerPrefsX.GetBool("SOUND") ? "off" : "on") + (icons.Count == 0 ? "" : " (icon " + string.Join(", ", icons) + ")"));

            var rm = UnityEngine.Object.FindObjectOfType(typeof(RoomManager)) as RoomManager;
            // The room line appears only when a RoomManager exists and has a non-empty room id.
            // Empty neighbour ids print as '-'.
            if (rm != null && rm.CurrentRoomItem != null && !string.IsNullOrEmpty(rm.CurrentRoomItem.roomId))
            {
                var r = rm.CurrentRoomItem;
                sb.AppendLine("room: " + r.roomId + (r.subRoomFlag ? " (sub room)" : "") +
                    "  left=" + (string.IsNullOrEmpty(r.leftRoomId) ? "-" : r.leftRoomId) +
                    " back=" + (string.IsNullOrEmpty(r.backRoomId) ? "-" : r.backRoomId) +
                    " right=" + (string.IsNullOrEmpty(r.rightRoomId) ? "-" : r.rightRoomId));
            }

            var gm = UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager;
            if (gm != null && gm.content != null)
            {
                var moves = new List<string>();
                // Lists, by object name, only the active ones among the three footer move buttons.
                foreach (var b in new[] { gm.LeftButton, gm.BackButton, gm.RightButton })
                    if (b != null && b.activeInHierarchy) moves.Add(b.name);
                sb.AppendLine("moves: " + (moves.Count == 0 ? "-" : string.Join(", ", moves)));
                var items = new List<string>();
                // A slot is listed only while its Image child is active, as "index:sprite". " xN"
                // is added when its Text child is active and non-empty, and " (selected)" when its
                // Frame is active, e.g. "2:name x3 (selected)".
                for (int i = 0; i < gm.content.childCount; i++)
                {
                    var slot = gm.content.GetChild(i);
                    var image = slot.Find("Image");
                    if (image == null || !image.gameObject.activeSelf) continue;
                    var count = slot.Find("Text");
                    var frame = slot.Find("Frame");
                    string entry = i + ":" + SpriteName(image.GetComponent<Image>().sprite);
                    if (count != null && count.gameObject.activeSelf && !string.IsNullOrEmpty(count.GetComponent<Text>().text)) entry += " x" + count.GetComponent<Text>().text;
                    if (frame != null && frame.gameObject.activeSelf) entry += " (selected)";
                    items.Add(entry);
                }
                sb.AppendLine("items: " + (items.Count == 0 ? "-" : string.Join(", ", items)));
                var popups = new List<string>();
                foreach (var p in gm.popupItems)
                {
                    // Each popup shows its type and its last custom text, quoted, plus how many
                    // texts come before it: a list of three prints the third and "(+2)". An empty
                    // list gives no text and a count of -1, so no suffix.
                    string head = p.popupCustomTextList != null && p.popupCustomTextList.Count > 0 ? " " + Quote(p.popupCustomTextList[p.popupCustomTextList.Count - 1]) : "";
                    int more = p.popupCustomTextList == null ? 0 : p.popupCustomTextList.Count - 1;
                    popups.Add("type " + p.popupType + head + (more > 0 ? " (+" + more + ")" : ""));
                }
                sb.AppendLine("popups: " + (popups.Count == 0 ? "-" : string.Join(" | ", popups)));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Names ending in Dialog, Popup, Area or View count as open, except EventArea and anything
        /// whose root is BaseRoom. For a Popup, the children of each holder under Container are
        /// listed, except those of the Background holder, whatever their own active state, e.g.
        /// "Canvas/ItemPopup [X]".
        /// </summary>
        static void Walk(Transform t, List<string> dialogs, List<string> texts, List<string> icons)
        {
            if (!t.gameObject.activeSelf) return;
            string name = t.name;
            if ((name.EndsWith("Dialog") || name.EndsWith("Popup") || name.EndsWith("Area") || name.EndsWith("View")) && name != "EventArea" && t.root.name != "BaseRoom")
            {
                string shown = "";
                var box = name.EndsWith("Popup") ? t.Find("Container") : null;
                if (box != null)
                    foreach (Transform holder in box)
                        foreach (Transform prefab in holder)
                            if (holder.name != "Background") shown += (shown.Length == 0 ? " [" : ", ") + prefab.name;
                dialogs.Add(PathOf(t) + (shown.Length == 0 ? "" : shown + "]"));
            }
            // Only enabled Text components with non-empty text are reported.
            var text = t.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                texts.Add(PathOf(t) + ": " + Quote(text.text));
            if (name == "SoundButton") icons.Add(SpriteName(t.GetComponent<Image>().sprite));
            foreach (Transform child in t) Walk(child, dialogs, texts, icons);
        }

        /// <summary>
        /// Every write goes to both writers, first a and then b, and the encoding is a's. Overloads
        /// not overridden here fall back through TextWriter's base methods to these overrides.
        /// </summary>
        sealed class Tee : TextWriter
        {
            readonly TextWriter a, b;
            public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
            public override Encoding Encoding { get { return a.Encoding; } }
            public override void Write(char value) { a.Write(value); b.Write(value); }
            public override void Write(string value) { a.Write(value); b.Write(value); }
            public override void WriteLine(string value) { a.WriteLine(value); b.WriteLine(value); }
            public override void Flush() { a.Flush(); b.Flush(); }
        }
    }
}
