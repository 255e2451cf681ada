// Stand-in for UnityEngine.Texture, Texture2D, TextureFormat and Sprite: textures hold their size and pixels (LoadImage reads the size of a PNG or JPEG; EncodeToPNG writes a real PNG), sprites their rect, pivot and bounds; nothing is drawn.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12,
        RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20,
        ETC_RGB4 = 34, ETC2_RGBA8 = 47,
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public partial class Texture : Object
    {
        internal int m_width, m_height;
        public virtual int width { get { return m_width; } set { m_width = value; } }
        public virtual int height { get { return m_height; } set { m_height = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }

    public sealed partial class Texture2D : Texture
    {
        Color32[] m_pixels;
        byte[] m_encoded;          // the image bytes LoadImage was given, while no pixel was changed since
        bool m_encodedIsPng;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// mipChain is ignored here; Unity builds mip levels when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_name = "";
            format = textureFormat;
            Resize(width, height);
        }
        Texture2D() : this(2, 2) { }

        public TextureFormat format { get; private set; }
        /// <summary>
        /// Always 1 here, even with a mip chain; Unity counts every level.
        /// </summary>
        public int mipmapCount { get { return 1; } }

        public bool Resize(int width, int height)
        {
            m_width = Math.Max(0, width);
            m_height = Math.Max(0, height);
            m_pixels = new Color32[m_width * m_height];
            for (int i = 0; i < m_pixels.Length; i++) m_pixels[i] = new Color32(255, 255, 255, 255);
            m_encoded = null;
            return true;
        }
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; return Resize(width, height); }

        // ---- pixels ----
        public Color GetPixel(int x, int y)
        {
            if (m_width == 0 || m_height == 0) return Color.clear;
            // Coordinates are always clamped here; Unity clamps or repeats them according to
            // wrapMode.
            x = Mathf.Clamp(x, 0, m_width - 1); y = Mathf.Clamp(y, 0, m_height - 1);
            return m_pixels[y * m_width + x];
        }
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_width || y >= m_height) return;
            m_pixels[y * m_width + x] = color;
            m_encoded = null;
        }
        public Color GetPixelBilinear(float u, float v)
        {
            if (m_width == 0 || m_height == 0) return Color.clear;
            float fx = u * m_width - 0.5f, fy = v * m_height - 0.5f;
            int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
            float tx = fx - x0, ty = fy - y0;
            Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            Color b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.Lerp(a, b, ty);
        }
        public Color[] GetPixels()
        {
            var result = new Color[m_pixels.Length];
            for (int i = 0; i < result.Length; i++) result[i] = m_pixels[i];
            return result;
        }
        public Color32[] GetPixels32() { return (Color32[])m_pixels.Clone(); }
        public void SetPixels(Color[] colors)
        {
            for (int i = 0; i < m_pixels.Length && i < colors.Length; i++) m_pixels[i] = colors[i];
            m_encoded = null;
        }
        public void SetPixels32(Color32[] colors)
        {
            Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length));
            m_encoded = null;
        }
        /// <summary>
        /// Empty because nothing is drawn; Unity uploads the pixels to the GPU here.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        /// <summary>Nothing is drawn, so the screen reads as opaque black into the given area.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Color.black);
        }

        // ---- encoded images ----
        /// <summary>Reads the size of a PNG or JPEG image (its pixels are not decoded: they read as white);
        /// false and an 8x8 texture for other data, as Unity does.</summary>
        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            int w, h;
            bool png;
            if (!ImageCodec.ReadSize(data, out w, out h, out png)) { Resize(8, 8); return false; }
            Resize(w, h);
            m_encoded = (byte[])data.Clone();
            m_encodedIsPng = png;
            return true;
        }

        /// <summary>A PNG of the pixels (the loaded PNG's own bytes while unchanged).</summary>
        public byte[] EncodeToPNG()
        {
            if (m_encoded != null && m_encodedIsPng) return (byte[])m_encoded.Clone();
            return ImageCodec.EncodePng(m_width, m_height, m_pixels, format != TextureFormat.RGB24 && format != TextureFormat.RGB565);
        }

        /// <summary>There is no JPEG encoder here: the loaded JPEG's own bytes while unchanged, else a PNG (which
        /// LoadImage reads back the same way).</summary>
        public byte[] EncodeToJPG() { return EncodeToJPG(75); }
        public byte[] EncodeToJPG(int quality)
        {
            if (m_encoded != null && !m_encodedIsPng) return (byte[])m_encoded.Clone();
            return ImageCodec.EncodePng(m_width, m_height, m_pixels, false);
        }
    }

    public sealed partial class Sprite : Object
    {
        Sprite() { m_name = ""; }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        /// <summary>In pixels from the rect's lower-left corner, as Unity gives it.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        public Bounds bounds
        {
            get
            {
                float ppu = pixelsPerUnit == 0f ? 1f : pixelsPerUnit;
                Vector2 size = rect.size / ppu;
                Vector2 center = (rect.size * 0.5f - pivot) / ppu;
                return new Bounds(new Vector3(center.x, center.y, 0f), new Vector3(size.x, size.y, 0f));
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, 0, default(Vector4));
        }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, extrude, default(Vector4));
        }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, Vector4 border)
        {
            if (texture == null) { Debug.LogError("Sprite.Create: texture is null"); return null; }
            return new Sprite
            {
                texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, border = border,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),   // given normalised
                m_name = texture.name,
            };
        }
    }

    /// <summary>Stub-only: image sizes of PNG/JPEG data and a plain PNG encoder.</summary>
    internal static class ImageCodec
    {
        static uint[] s_crc;

        internal static bool ReadSize(byte[] d, out int w, out int h, out bool png)
        {
            w = h = 0;
            png = false;
            if (d == null || d.Length < 24) return false;
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                png = true;
                w = BigEndian(d, 16);
                h = BigEndian(d, 20);
                return w > 0 && h > 0;
            }
            if (d[0] != 0xFF || d[1] != 0xD8) return false;
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF) { i++; continue; }
                byte marker = d[i + 1];
                if (marker == 0xFF) { i++; continue; }
                if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { i += 2; continue; }
                int len = (d[i + 2] << 8) | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = (d[i + 5] << 8) | d[i + 6];
                    w = (d[i + 7] << 8) | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + len;
            }
            return false;
        }

        static int BigEndian(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }

        /// <summary>8-bit RGB or RGBA, no interlace; rows top to bottom (Unity's pixel rows start at the bottom).</summary>
        internal static byte[] EncodePng(int w, int h, Color32[] pixels, bool alpha)
        {
            int channels = alpha ? 4 : 3;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + w * channels];
                for (int y = h - 1; y >= 0; y--)
                {
                    int k = 1;
                    for (int x = 0; x < w; x++)
                    {
                        Color32 c = pixels[y * w + x];
                        row[k++] = c.r; row[k++] = c.g; row[k++] = c.b;
                        if (alpha) row[k++] = c.a;
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var ihdr = new byte[13];
            PutBigEndian(ihdr, 0, w); PutBigEndian(ihdr, 4, h);
            ihdr[8] = 8; ihdr[9] = (byte)(alpha ? 6 : 2);
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void PutBigEndian(byte[] d, int i, int v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            PutBigEndian(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc(0xFFFFFFFFu, head, 4, 4);
            crc = Crc(crc, data, 0, data.Length) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            PutBigEndian(tail, 0, (int)crc);
            s.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte[] d, int start, int count)
        {
            if (s_crc == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                s_crc = t;
            }
            for (int i = start; i < start + count; i++) crc = s_crc[(crc ^ d[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }
}
