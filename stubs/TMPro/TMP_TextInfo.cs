// Stand-in for the text-mesh-pro package's layout records (TMP_TextInfo and the per character, word, line, link,
// page and mesh records) and TMP_TextUtilities. They are filled by the stand-in's monospace layout (see
// TMP_Layout.cs); the field names and meanings are the package's. Written from the scripts' calls.
using System.Text;
using UnityEngine;

namespace TMPro
{
    /// <summary>One laid-out character. Positions are in the text object's local units (see TMP_Layout.cs).</summary>
    public partial struct TMP_CharacterInfo
    {
        /// <summary>The character shown (after UpperCase/LowerCase styles).</summary>
        public char character;
        /// <summary>Index of the character in the text string that was set (tags included).</summary>
        public int index;
        public int lineNumber;
        public int pageNumber;
        /// <summary>Index of the character's first vertex in meshInfo[0] (four vertices a character).</summary>
        public int vertexIndex;
        /// <summary>True for a glyph with geometry; false for spaces, tabs and line breaks.</summary>
        public bool isVisible;
        /// <summary>Point size of the character (the text's fontSize, or a &lt;size&gt; tag's).</summary>
        public float pointSize;
        public float scale;
        public float xAdvance;
        public float origin;
        public float baseLine;
        public float ascender;
        public float descender;
        public Vector3 topLeft;
        public Vector3 bottomLeft;
        public Vector3 topRight;
        public Vector3 bottomRight;
        public Color32 color;
        public FontStyles style;
        /// <summary>Index into textInfo.linkInfo of the link the character is in, or -1.</summary>
        public int linkIndex;
    }

    public partial struct TMP_WordInfo
    {
        public TMP_Text textComponent;
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public int characterCount;
        public string GetWord()
        {
            var sb = new StringBuilder();
            var ci = textComponent?.textInfo.characterInfo;
            for (int i = firstCharacterIndex; ci != null && i <= lastCharacterIndex && i < ci.Length; i++) sb.Append(ci[i].character);
            return sb.ToString();
        }
    }

    public partial struct TMP_LinkInfo
    {
        public TMP_Text textComponent;
        /// <summary>GetSimpleHashCode of the link's id, as the package computes it.</summary>
        public int hashCode;
        /// <summary>Index of the id in the text string that was set, and its length.</summary>
        public int linkIdFirstCharacterIndex;
        public int linkIdLength;
        /// <summary>Index in characterInfo of the link's first character, and the number of its characters.</summary>
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;
        internal string linkId;
        internal string linkText;
        public string GetLinkID() => linkId ?? "";
        public string GetLinkText() => linkText ?? "";
    }

    public partial struct TMP_LineInfo
    {
        public int characterCount;
        public int visibleCharacterCount;
        public int spaceCount;
        public int wordCount;
        public int firstCharacterIndex;
        public int firstVisibleCharacterIndex;
        public int lastCharacterIndex;
        public int lastVisibleCharacterIndex;
        public float length;
        public float lineHeight;
        public float ascender;
        public float baseline;
        public float descender;
        public float maxAdvance;
        public float width;
        public TextAlignmentOptions alignment;
    }

    public partial struct TMP_PageInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public float ascender;
        public float baseLine;
        public float descender;
    }

    /// <summary>The text's mesh: four vertices a character (index vertexIndex .. vertexIndex+3), with their
    /// colours. Changing colors32 and giving it back to mesh.colors32 is how the scripts recolour words.</summary>
    public partial struct TMP_MeshInfo
    {
        public Mesh mesh;
        public int vertexCount;
        public Vector3[] vertices;
        public Color32[] colors32;
    }

    /// <summary>
    /// The result of laying out a text. The counts are exact; linkInfo, wordInfo, lineInfo and pageInfo have
    /// exactly their count of entries, while characterInfo is a buffer as in the package: its Length can exceed
    /// characterCount (at least 8, a power of two), and entries past characterCount are blank.
    /// </summary>
    public partial class TMP_TextInfo
    {
        public TMP_Text textComponent;
        public int characterCount;
        public int spriteCount;
        public int spaceCount;
        public int wordCount;
        public int linkCount;
        public int lineCount;
        public int pageCount;
        public int materialCount = 1;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[8];
        public TMP_WordInfo[] wordInfo = System.Array.Empty<TMP_WordInfo>();
        public TMP_LinkInfo[] linkInfo = System.Array.Empty<TMP_LinkInfo>();
        public TMP_LineInfo[] lineInfo = System.Array.Empty<TMP_LineInfo>();
        public TMP_PageInfo[] pageInfo = System.Array.Empty<TMP_PageInfo>();
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[1];
        public TMP_TextInfo() { }
        public TMP_TextInfo(TMP_Text textComponent) { this.textComponent = textComponent; }
    }

    public static partial class TMP_TextUtilities
    {
        /// <summary>The package's hash of a string (link ids are keyed by it): h = ((h &lt;&lt; 5) + h) ^ c from 0.</summary>
        public static int GetSimpleHashCode(string s)
        {
            int hashCode = 0;
            if (s == null) return 0;
            for (int i = 0; i < s.Length; i++) hashCode = ((hashCode << 5) + hashCode) ^ s[i];
            return hashCode;
        }
    }
}
