// Stand-in for the text-mesh-pro package's layout records (TMP_TextInfo and the per character, word, line, link,
// page and mesh records) and TMP_TextUtilities. They are filled by the stand-in's monospace layout (see
// TMP_Layout.cs); the field names and meanings are the package's. Written from the scripts' calls.
using UnityEngine;

namespace TMPro
{
    /// <summary>One laid-out character. Positions are in the text object's local units (see TMP_Layout.cs).</summary>
    public partial struct TMP_CharacterInfo
    {
        /// <summary>The character shown (after UpperCase/LowerCase styles).</summary>
        public char character;
        public int lineNumber;
        /// <summary>Index of the character's first vertex in meshInfo[0] (four vertices a character).</summary>
        public int vertexIndex;
        /// <summary>True for a glyph with geometry; false for spaces, tabs and line breaks.</summary>
        public bool isVisible;
        /// <summary>Point size of the character (the text's fontSize, or a &lt;size&gt; tag's).</summary>
        public float pointSize;
        public float ascender;
        public float descender;
        public Vector3 topLeft;
        public Vector3 bottomLeft;
        public Vector3 topRight;
        public Vector3 bottomRight;
        public Color32 color;
    }

    public partial struct TMP_WordInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
    }

    public partial struct TMP_LinkInfo
    {
        /// <summary>GetSimpleHashCode of the link's id, as the package computes it.</summary>
        public int hashCode;
        /// <summary>Index in characterInfo of the link's first character, and the number of its characters.</summary>
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;
    }

    public partial struct TMP_LineInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public float ascender;
        public float baseline;
        public float descender;
    }

    public partial struct TMP_PageInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
    }

    /// <summary>The text's mesh: four vertices a character (index vertexIndex .. vertexIndex+3), with their
    /// colours. Changing colors32 and giving it back to mesh.colors32 is how the scripts recolour words.</summary>
    public partial struct TMP_MeshInfo
    {
        public Mesh mesh;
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
        public int wordCount;
        public int linkCount;
        public int lineCount;
        public int pageCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[8];
        public TMP_WordInfo[] wordInfo = System.Array.Empty<TMP_WordInfo>();
        public TMP_LinkInfo[] linkInfo = System.Array.Empty<TMP_LinkInfo>();
        public TMP_LineInfo[] lineInfo = System.Array.Empty<TMP_LineInfo>();
        public TMP_PageInfo[] pageInfo = System.Array.Empty<TMP_PageInfo>();
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[1];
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
