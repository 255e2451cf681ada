// Stand-in for UnityEngine.Font, CharacterInfo, TextMesh and the text enums (TextAnchor, TextAlignment, FontStyle): a TextMesh keeps its text and settings; glyph advances and the text's box follow a simple fixed metric (a glyph is 0.6 of the font size wide, a space 0.3), so measuring code gets stable numbers.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public int advance { get; set; }
        public int glyphWidth { get; set; }
        public int glyphHeight { get; set; }
    }

    public sealed partial class Font : Object
    {
        static Font s_default;

        public Font() { m_name = ""; fontSize = 16; }
        public Font(string name) { m_name = name ?? ""; fontSize = 16; }

        /// <summary>The size used when a caller asks for size 0.</summary>
        public int fontSize { get; set; }
        public bool dynamic { get { return true; } }
        public int lineHeight { get { return fontSize; } }
        public Material material { get; set; }

        /// <summary>Stub-only: the font a TextMesh gets when none was set ("Arial", size 16).</summary>
        public static Font Default { get { return s_default ?? (s_default = new Font("Arial")); } }

        public bool HasCharacter(char c) { return true; }
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }

        public bool GetCharacterInfo(char ch, out CharacterInfo info) { return GetCharacterInfo(ch, out info, 0, FontStyle.Normal); }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { return GetCharacterInfo(ch, out info, size, FontStyle.Normal); }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            int s = size > 0 ? size : fontSize;
            info = new CharacterInfo { index = ch, size = size, style = style, advance = Advance(ch, s), glyphWidth = Advance(ch, s), glyphHeight = s };
            return true;
        }

        /// <summary>Stub-only: the advance of a glyph at a size (0.6 of the size, 0.3 for a space, none for line breaks).</summary>
        public static int Advance(char ch, int size)
        {
            if (ch == '\n' || ch == '\r') return 0;
            return (int)Math.Round(size * (ch == ' ' ? 0.3 : 0.6));
        }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public sealed partial class TextMesh : Component, IRendererBounds
    {
        static readonly Regex s_tags = new Regex("<[^<>]*>");
        string m_text = "";
        Font m_font;

        public string text { get { return m_text; } set { m_text = value ?? ""; } }
        /// <summary>Font.Default until one is set.</summary>
        public Font font { get { return m_font ?? Font.Default; } set { m_font = value; } }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public float offsetZ { get; set; }
        public float tabSize { get; set; } = 4f;
        public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
        public TextAlignment alignment { get; set; } = TextAlignment.Left;
        public Color color { get; set; } = Color.white;
        public bool richText { get; set; } = true;

        /// <summary>The text's box: widest line by lineSpacing-spaced lines, in units of characterSize / 10 per
        /// font pixel (the same measure as summing Font.GetCharacterInfo advances), placed by the anchor.</summary>
        public bool TryGetLocalBounds(out Bounds b)
        {
            string shown = richText ? s_tags.Replace(m_text, "") : m_text;
            string[] lines = shown.Split('\n');
            int size = fontSize > 0 ? fontSize : font.fontSize;
            float unit = characterSize / 10f;
            float w = 0f;
            foreach (string line in lines)
            {
                float lw = 0f;
                foreach (char c in line) lw += Font.Advance(c, size);
                w = Math.Max(w, lw * unit);
            }
            float h = lines.Length * size * lineSpacing * unit;
            int a = (int)anchor;
            float x = a % 3 == 0 ? w / 2f : a % 3 == 1 ? 0f : -w / 2f;
            float y = a / 3 == 0 ? -h / 2f : a / 3 == 1 ? 0f : h / 2f;
            b = new Bounds(new Vector3(x, y, 0f), new Vector3(w, h, 0f));
            return true;
        }
    }
}
