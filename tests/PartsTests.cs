/*
 * Boots the game through GameHost, drives it with the text commands a player's input would
 * produce, and inspects scene objects found by their hierarchy path. Each test boots on its own,
 * and Play.Boot gives it a fresh temporary data folder, so no save or screenshot carries over
 * between tests. The checks cover header and footer anchoring to the screen Rect given at boot,
 * the key C screenshot decoded as a PNG by hand, Tools coroutines run on a throwaway Runner, the
 * click detector's log lines during a drag, and SeManager's AudioSources.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    // The parts made for other scripts, driven through the host like a player.
    public class PartsTests
    {
        /// <summary>
        /// Empty component that exists only so the Tools coroutines have a MonoBehaviour to run on,
        /// since StartCoroutine is a MonoBehaviour instance method.
        /// </summary>
        sealed class Runner : MonoBehaviour { }

        /// <summary>
        /// The cast throws InvalidCastException for an object whose transform is a plain Transform.
        /// </summary>
        static RectTransform Rect(string path) { return (RectTransform)GameHost.Find(path).transform; }

        /// <summary>
        /// Same opening as Play.NewGame, but without tapping through the story or checking the
        /// output.
        /// </summary>
        static void StartPlay()
        {
            Play.Do("click Canvas/StartButton", "wait 2", "click Canvas/TopView/StartButton", "wait 3");
        }

        /// <summary>
        /// xUnit's precision argument rounds both values to 4 decimals, so 1800f / 1920 matches the
        /// engine's anchor despite float error.
        /// </summary>
        static void AssertAnchors(RectTransform t, float minX, float minY, float maxX, float maxY)
        {
            Assert.Equal(minX, t.anchorMin.x, 4); Assert.Equal(minY, t.anchorMin.y, 4);
            Assert.Equal(maxX, t.anchorMax.x, 4); Assert.Equal(maxY, t.anchorMax.y, 4);
        }

        [Fact]
        public void SafeArea_ClampsHeaderAndFooterIntoIt_CanvasBoundsKeepFullScreen()
        {
            // A notch of 120 px at the top, 100 px at the bottom and 60 px at each side of the 1080x1920 screen.
            GameHost.Boot(Play.NewDataDir(), SystemLanguage.English, new UnityEngine.Rect(60, 100, 960, 1700));
            StartPlay();
            // Rect(60, 100, 960, 1700) spans x 60..1020 and y 100..1800, so the header's two y
            // anchors both sit at 1800 / 1920 = 0.9375, on that Rect's top edge, and its x runs
            // from 0.0556 to 0.9444.
            AssertAnchors(Rect("Canvas/HeaderArea"), 60f / 1080, 1800f / 1920, 1020f / 1080, 1800f / 1920);
            // The footer mirrors this on the Rect's bottom edge: both y anchors at 100 / 1920 ≈
            // 0.0521, with the same x range.
            AssertAnchors(Rect("Canvas/FooterArea"), 60f / 1080, 100f / 1920, 1020f / 1080, 100f / 1920);
            AssertAnchors(Rect("Canvas/Curtain"), 0f, 0f, 1f, 1f);   // SetCanvasBounds uses the full screen

            // The whole screen safe: panels already inside it keep their layout.
            Play.Boot();
            StartPlay();
            // With no Rect passed, the anchors land on the screen edges: the header at y 1, the
            // footer at y 0, both full width.
            AssertAnchors(Rect("Canvas/HeaderArea"), 0f, 1f, 1f, 1f);
            AssertAnchors(Rect("Canvas/FooterArea"), 0f, 0f, 1f, 0f);
        }

        [Fact]
        public void KeyC_WritesTransparentPng_AndRestoresTheCamera()
        {
            string dir = Play.Boot();
            var camera = Camera.main;
            // Read before the key press, so the last asserts can show the capture put clearFlags
            // and backgroundColor back.
            var flags = camera.clearFlags;
            var background = camera.backgroundColor;
            Play.Do("key C");

            byte[] png = File.ReadAllBytes(Path.Combine(dir, "default.png"));
            // A PNG starts with an 8-byte signature and then the IHDR chunk; its 4-byte length and
            // 4-byte type put width at offset 16, height at 20, bit depth at 24 and colour type at
            // 25.
            int width = BigEndian(png, 16), height = BigEndian(png, 20);
            Assert.Equal(Screen.width, width);
            Assert.Equal(Screen.height, height);
            Assert.Equal(6, png[25]);   // RGBA
            var idat = new MemoryStream();
            // Each chunk is a 4-byte length, a 4-byte type, its data and a 4-byte CRC, so the next
            // starts 12 + length bytes on; all IDAT payloads are joined in order because together
            // they form one zlib stream.
            for (int p = 8; p < png.Length; p += 12 + BigEndian(png, p))
                if (System.Text.Encoding.ASCII.GetString(png, p + 4, 4) == "IDAT") idat.Write(png, p + 8, BigEndian(png, p));
            // Rewinds the stream; otherwise decompression would start at its end and read nothing.
            idat.Position = 0;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
            byte[] rows = raw.ToArray();
            // Each scanline is one filter byte plus 4 bytes per pixel at 8 bits per channel, e.g.
            // 4321 bytes for a 1080-wide row.
            Assert.Equal(height * (1 + 4 * width), rows.Length);
            // Checks only the alpha byte of each pixel, without undoing the row filters: every
            // filter predicts from neighbouring bytes of the same channel, so a fully transparent
            // image still stores zero in each alpha byte.
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    Assert.True(rows[y * (1 + 4 * width) + 1 + 4 * x + 3] == 0, "pixel " + x + "," + y + " is not transparent");

            Assert.Equal(flags, camera.clearFlags);
            Assert.Equal(background, camera.backgroundColor);
        }

        /// <summary>
        /// Reads four bytes most significant first, as PNG stores its integers; the bytes 00 00 04
        /// 38 give 1080.
        /// </summary>
        static int BigEndian(byte[] b, int p) { return (b[p] << 24) | (b[p + 1] << 16) | (b[p + 2] << 8) | b[p + 3]; }

        [Fact]
        public void Tools_CoroutinesEndAtTheirTargets_BlinkStopsWhenHidden_SizeUsesLocalScale()
        {
            Play.Boot();
            var runner = new GameObject("Tools").AddComponent<Runner>();
            var scaled = new GameObject("Scaled").transform;
            // The timed coroutines last 0.5 s, and the later EngineHost.Run(1.5f) goes well past
            // that, so the asserts read the values they end on.
            runner.StartCoroutine(Tools.ChangeScale(scaled, new Vector3(2f, 3f, 1f), 0.5f));
            var sprite = new GameObject("Sprite").AddComponent<SpriteRenderer>();
            runner.StartCoroutine(Tools.ChangeSpriteColor(sprite, 0.5f, new Color(1f, 0f, 0f, 1f)));
            var light = new GameObject("Light").AddComponent<Light>();
            runner.StartCoroutine(Tools.ChangeLightRange(light, 2f, 8f, 0.5f));
            Image blink = new GameObject("Blink").AddComponent<Image>(), grey = new GameObject("Grey").AddComponent<Image>();
            Image hidden = new GameObject("Hidden").AddComponent<Image>();
            // blink and hidden start at white, one end of the blink, and grey starts at neither
            // end; the asserts use this to tell the three cases apart.
            blink.color = hidden.color = Color.white;
            grey.color = new Color(0.5f, 0.5f, 0.5f, 1f);
            hidden.gameObject.SetActive(false);
            foreach (var image in new[] { blink, grey, hidden })
                runner.StartCoroutine(Tools.ColorSmoothBlink(image, 3, 0.2f, Color.white, Color.black));
            EngineHost.Run(1.5f);

            Assert.Equal(new Vector3(2f, 3f, 1f), scaled.localScale);
            Assert.Equal(new Color(1f, 0f, 0f, 1f), sprite.color);
            Assert.Equal(8f, light.range);
            Assert.Equal(Color.black, blink.color);    // white -> black -> white -> black
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), grey.color);      // neither end: left as it is
            Assert.Equal(Color.white, hidden.color);   // hidden: the blink stops at once

            Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.25f), Tools.GetColorTransparent(new Color(0.2f, 0.4f, 0.6f, 1f), 0.25f));

            var parent = new GameObject("Parent").transform;
            parent.localScale = new Vector3(10f, 10f, 1f);
            var body = new GameObject("Body").AddComponent<SpriteRenderer>();
            // Sprite.Create's default of 100 pixels per unit makes this 200x100 texture a 2x1 unit
            // sprite.
            body.sprite = Sprite.Create(new Texture2D(200, 100), new UnityEngine.Rect(0, 0, 200, 100), new Vector2(0.5f, 0.5f));
            body.transform.SetParent(parent, false);
            // A local scale of 3x2 gives the asserted 6x2. The parent's 10x scale is left out;
            // with it the world size would be 60x20.
            body.transform.localScale = new Vector3(3f, 2f, 1f);
            Assert.Equal(new Vector2(6f, 2f), Tools.TrueSize(body.transform));
        }

        // From a new game to gimmick003's popup: hammer, barrel, key, warehouse door, third container, its lock.
        static readonly string[] ToGimmick003 = {
                "click Canvas/FooterArea/RightButton", "wait 2", "click Canvas/CloseButton", "click Canvas/CloseButton", "wait 1",
                "tap 180 1200", "wait 2", "click Canvas/CloseButton", "wait 1",
                "click Canvas/HeaderArea/ItemBar/Viewport/Content/Slot00", "wait 1", "tap 180 1450", "wait 2", "click Canvas/CloseButton", "wait 1",
                "tap 540 1450", "wait 2", "click Canvas/CloseButton", "wait 1", "click Canvas/FooterArea/LeftButton", "wait 2",
                "tap 180 1450", "wait 2", "click Canvas/HeaderArea/ItemBar/Viewport/Content/Slot00", "wait 1", "tap 540 1200", "wait 3",
                "click Canvas/CloseButton", "wait 1", "click Canvas/CloseButton", "wait 1",
                "tap 540 1450", "wait 3", "click Canvas/CloseButton", "click Canvas/CloseButton", "wait 1",
                "tap 900 1450", "wait 2", "tap 540 1200", "wait 2" };

        [Fact]
        public void ClickDetector_LogsPointerDownDragAndEndDrag_BesideTheGimmicksOwnTriggers()
        {
            NewGame();
            Play.Do(ToGimmick003);
            Assert.True(GameHost.Find("Canvas/GimmickPopup/Container/Gimmicks/gimmick003").activeInHierarchy);

            string output = Play.Do("drag Canvas/GimmickPopup/Container/Gimmicks/gimmick003 540 960 600 1000");
            // Keeps only the detector's red-tagged lines, trimmed so indentation or carriage
            // returns don't break the prefix check or the equality check.
            var logs = output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("<color=red>GimmickClickDetector:")).ToList();
            // Exactly one pointer down, five drag moves and one end drag are expected, in that
            // order, with no begin-drag or pointer-up line from the detector.
            var expected = new List<string> { "OnPointerDown" };
            expected.AddRange(Enumerable.Repeat("OnDrag", 5));
            expected.Add("OnEndDrag");
            Assert.Equal(expected.Select(e => "<color=red>GimmickClickDetector:" + e + "</color>"), logs);
            Assert.Contains("OnBeginDrag", output);   // the gimmick's own entries still run
        }

        [Fact]
        public void SeManager_LoadsEachEffectOnce_PlaysLoopsAndStops_UnknownKeyThrows()
        {
            Play.Boot();
            // Two clicks on the same button leave two sources, not three, in the order their clips
            // were first loaded.
            Play.Do("click Canvas/ReportButton", "click Canvas/ReportButton");
            var sources = SeManager.Instance.GetComponents<AudioSource>();
            Assert.Equal(new[] { "se_curtain", "se_button1" }, sources.Select(s => s.clip.name));
            Assert.True(sources[1].isPlaying);
            Assert.False(sources[1].loop);

            Play.Do("click Canvas/StartButton", "wait 2");
            GM.PlaySoundEffectLoop("se_gondola");
            // Single also proves that exactly one source exists for the clip.
            var gondola = SeManager.Instance.GetComponents<AudioSource>().Single(s => s.clip.name == "se_gondola");
            Assert.True(gondola.isPlaying && gondola.loop);
            GM.StopSoundEffect("se_gondola");
            Assert.False(gondola.isPlaying);

            // Counted before the failing call, to show that an unknown key adds no AudioSource
            // before it throws.
            int count = SeManager.Instance.GetComponents<AudioSource>().Length;
            Assert.Throws<KeyNotFoundException>(() => SeManager.Instance.PlayImmediately("se_missing"));
            Assert.Equal(count, SeManager.Instance.GetComponents<AudioSource>().Length);
        }
    }
}
