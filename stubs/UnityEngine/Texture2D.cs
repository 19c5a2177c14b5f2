// Stand-in for Unity's Texture2D (real 8-bit pixels, PNG read and written for real), TextureFormat and Sprite.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Only three of Unity's texture formats are defined here, each with the same numeric value
    /// Unity gives it.
    /// </summary>
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    // Pixels are kept bottom row first, as Unity addresses them (x right, y up).
    public sealed class Texture2D : Object
    {
        readonly int m_Width, m_Height;
        readonly TextureFormat m_Format;
        readonly Color32[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The mipChain argument is ignored in this stub. Unity allocates extra mip levels when it
        /// is true, but this stub keeps only the single level of width times height pixels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width; m_Height = height; m_Format = textureFormat;
            m_Pixels = new Color32[width * height];
        }

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            Color32 c = color;
            if (m_Format == TextureFormat.RGB24) c.a = 255;
            m_Pixels[y * m_Width + x] = c;
        }

        // Nothing is uploaded anywhere: the pixels are already current.
        public void Apply() { }

        // Reads the screen: nothing is drawn, so every on-screen pixel is the colour the last Camera.Render() cleared to.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            int sx0 = (int)source.x, sy0 = (int)source.y;
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                {
                    int sx = sx0 + i, sy = sy0 + j;
                    if (sx < 0 || sy < 0 || sx >= Screen.width || sy >= Screen.height) continue;
                    SetPixel(destX + i, destY + j, Camera.s_RenderedColor);
                }
        }

        // ---- PNG ----

        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int row = m_Height - 1; row >= 0; row--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < m_Width; x++)
                {
                    var c = m_Pixels[row * m_Width + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);

            var png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);
            var ihdr = new byte[13];
            PutInt(ihdr, 0, m_Width); PutInt(ihdr, 4, m_Height);
            ihdr[8] = 8; ihdr[9] = 6;   // 8 bits, RGBA
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", z.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        internal static Texture2D DecodePng(byte[] b)
        {
            for (int i = 0; i < 8; i++) if (b.Length < 8 || b[i] != Signature[i]) return null;
            int w = 0, h = 0, depth = 0, colorType = 0, interlace = 0;
            byte[] palette = null, alphas = null;
            var idat = new MemoryStream();
            for (int p = 8; p + 8 <= b.Length;)
            {
                int len = GetInt(b, p);
                string type = Encoding.ASCII.GetString(b, p + 4, 4);
                int d = p + 8;
                if (type == "IHDR") { w = GetInt(b, d); h = GetInt(b, d + 4); depth = b[d + 8]; colorType = b[d + 9]; interlace = b[d + 12]; }
                else if (type == "PLTE") { palette = new byte[len]; Array.Copy(b, d, palette, 0, len); }
                else if (type == "tRNS") { alphas = new byte[len]; Array.Copy(b, d, alphas, 0, len); }
                else if (type == "IDAT") idat.Write(b, d, len);
                else if (type == "IEND") break;
                p = d + len + 4;
            }
            if (w <= 0 || h <= 0) return null;
            if (interlace != 0) { Debug.LogError("Interlaced PNG is not supported by the stand-in"); return null; }
            int channels = colorType == 0 || colorType == 3 ? 1 : colorType == 2 ? 3 : colorType == 4 ? 2 : 4;
            int bpp = Math.Max(1, channels * depth / 8);
            int stride = (w * channels * depth + 7) / 8;
            idat.Position = 0;
            var data = new MemoryStream();
            using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(data);
            byte[] raw = data.ToArray();

            var tex = new Texture2D(w, h, TextureFormat.RGBA32, false);
            byte[] prev = new byte[stride], cur = new byte[stride];
            int max = (1 << Math.Min(depth, 8)) - 1;
            for (int row = 0; row < h; row++)
            {
                int o = row * (stride + 1);
                byte filter = raw[o];
                for (int i = 0; i < stride; i++)
                {
                    int x = raw[o + 1 + i], a = i >= bpp ? cur[i - bpp] : 0, up = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                    switch (filter)
                    {
                        case 1: x += a; break;
                        case 2: x += up; break;
                        case 3: x += (a + up) / 2; break;
                        case 4:
                            int pp = a + up - c, pa = Math.Abs(pp - a), pb = Math.Abs(pp - up), pc = Math.Abs(pp - c);
                            x += pa <= pb && pa <= pc ? a : pb <= pc ? up : c;
                            break;
                    }
                    cur[i] = (byte)x;
                }
                for (int px = 0; px < w; px++)
                {
                    var s = new int[channels];
                    for (int ch = 0; ch < channels; ch++)
                    {
                        int index = px * channels + ch;
                        if (depth == 8) s[ch] = cur[index];
                        else if (depth == 16) s[ch] = cur[index * 2];
                        else
                        {
                            int bit = index * depth;
                            s[ch] = (cur[bit / 8] >> (8 - depth - bit % 8)) & max;
                            if (colorType != 3) s[ch] = s[ch] * 255 / max;
                        }
                    }
                    Color32 col;
                    switch (colorType)
                    {
                        case 0: col = new Color32((byte)s[0], (byte)s[0], (byte)s[0], 255); break;
                        case 2: col = new Color32((byte)s[0], (byte)s[1], (byte)s[2], 255); break;
                        case 3:
                            int k = s[0];
                            col = new Color32(palette[k * 3], palette[k * 3 + 1], palette[k * 3 + 2], alphas != null && k < alphas.Length ? alphas[k] : (byte)255);
                            break;
                        case 4: col = new Color32((byte)s[0], (byte)s[0], (byte)s[0], (byte)s[1]); break;
                        default: col = new Color32((byte)s[0], (byte)s[1], (byte)s[2], (byte)s[3]); break;
                    }
                    tex.m_Pixels[(h - 1 - row) * w + px] = col;
                }
                var t = prev; prev = cur; cur = t;
            }
            return tex;
        }

        static int GetInt(byte[] b, int p) { return (b[p] << 24) | (b[p + 1] << 16) | (b[p + 2] << 8) | b[p + 3]; }
        static void PutInt(byte[] b, int p, int v) { b[p] = (byte)(v >> 24); b[p + 1] = (byte)(v >> 16); b[p + 2] = (byte)(v >> 8); b[p + 3] = (byte)v; }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            PutInt(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc(0xFFFFFFFFu, head, 4, 4);
            crc = Crc(crc, data, 0, data.Length) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            PutInt(tail, 0, (int)crc);
            s.Write(tail, 0, 4);
        }

        static uint[] s_CrcTable;
        static uint Crc(uint crc, byte[] b, int start, int count)
        {
            if (s_CrcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                s_CrcTable = t;
            }
            for (int i = start; i < start + count; i++) crc = s_CrcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }

    public sealed class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect;
        Vector2 m_Pivot;
        float m_PixelsPerUnit;

        Sprite() { m_Name = ""; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) throw new ArgumentNullException("texture");
            return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = Vector2.Scale(pivot, rect.size), m_PixelsPerUnit = pixelsPerUnit };
        }

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }
        public Bounds bounds
        {
            get
            {
                Vector2 size = m_Rect.size / m_PixelsPerUnit;
                Vector2 center = (m_Rect.size * 0.5f - m_Pivot) / m_PixelsPerUnit;
                return new Bounds(new Vector3(center.x, center.y, 0f), new Vector3(size.x, size.y, 0f));
            }
        }
    }
}
