// Stand-in for the text-mesh-pro package's text components: TMP_Text (the base), TextMeshPro (world-space text
// with the legacy TextContainer box) and TextMeshProUGUI (canvas text). They keep the text and its settings and
// lay the text out with the stand-in's plain monospace layout (TMP_Layout.cs), so textInfo, the bounds and the
// preferred sizes answer; nothing is drawn. Written from the scripts' calls.
using System;
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// The text component. Reading <see cref="textInfo"/> (or the bounds or preferred size) lays the text out
    /// again when anything the layout depends on changed since the last time (text, font size and style, colour,
    /// alignment, spacing, wrapping, the box); <see cref="ForceMeshUpdate()"/> always lays it out again (and so
    /// resets the vertex colours the scripts may have changed). maxVisibleCharacters does not move characters; it
    /// decides what is shown (bounds).
    /// </summary>
    public abstract partial class TMP_Text : MonoBehaviour
    {
        string m_text = "";
        TMP_TextInfo m_textInfo;
        TMP_Layout.Key m_layoutKey;
        bool m_forceLayout = true;

        // ---- text ----
        /// <summary>The text as set, rich-text tags included.</summary>
        public virtual string text
        {
            get => m_text;
            set { EnsureRequiredComponents(); m_text = value ?? ""; }
        }
        public void SetText(string sourceText) => text = sourceText;
        /// <summary>The text without its rich-text tags, as laid out.</summary>
        public string GetParsedText()
        {
            var info = textInfo;
            var chars = new char[info.characterCount];
            for (int i = 0; i < chars.Length; i++) chars[i] = info.characterInfo[i].character;
            return new string(chars);
        }

        // ---- look ----
        public Color color { get; set; } = Color.white;
        public TMP_FontAsset font { get; set; }
        Material m_fontMaterial;
        public virtual Material fontMaterial { get => m_fontMaterial ??= new Material { name = (font ? font.name : "") + " Material" }; set => m_fontMaterial = value; }
        /// <summary>The font size in points. 36 by default, as in the package.</summary>
        public float fontSize { get; set; } = 36;
        public FontStyles fontStyle { get; set; } = FontStyles.Normal;
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        /// <summary>Extra space between characters, in hundredths of an em (as in the package).</summary>
        public float characterSpacing { get; set; }
        /// <summary>Extra space between lines, in hundredths of an em (as in the package).</summary>
        public float lineSpacing { get; set; }

        // ---- layout settings ----
        public bool enableWordWrapping { get; set; } = true;
        public int maxVisibleCharacters { get; set; } = 99999;
        /// <summary>The page shown, counted from 1 (kept for the scripts; the stand-in lays every text out on one
        /// page).</summary>
        public int pageToDisplay { get; set; } = 1;

        /// <summary>Size of the text box (0 = no box in that direction: no wrapping) and its pivot.</summary>
        internal abstract void GetBox(out Vector2 size, out Vector2 pivot);
        /// <summary>Local units per point of font size (an em is fontSize * this).</summary>
        internal abstract float UnitsPerPoint { get; }

        // ---- layout results ----
        /// <summary>The layout of the current text (laid out again first when something changed).</summary>
        public TMP_TextInfo textInfo
        {
            get
            {
                var key = TMP_Layout.KeyOf(this);
                if (m_forceLayout || m_textInfo == null || m_textInfo.textComponent != this || !key.Equals(m_layoutKey))
                {
                    m_textInfo = TMP_Layout.Build(this);
                    m_layoutKey = key;
                    m_forceLayout = false;
                }
                return m_textInfo;
            }
        }
        public void ForceMeshUpdate() { m_forceLayout = true; _ = textInfo; }

        /// <summary>Bounds of the characters shown, in local units.</summary>
        public Bounds bounds => TMP_Layout.ShownBounds(this);
        public Bounds textBounds => bounds;
        /// <summary>The width of the text's longest line laid out without wrapping, and the height of all its
        /// lines as laid out in the box (wrapped at the box width when wrapping is on), as the package answers.</summary>
        public Vector2 GetPreferredValues() => TMP_Layout.Preferred(this);

        // ---- components the engine adds with the text ----
        internal virtual void EnsureRequiredComponents() { }
        protected virtual void Awake() => EnsureRequiredComponents();
    }

    /// <summary>
    /// World-space text. Its box is the legacy <see cref="TextContainer"/> on the same object (added with the
    /// text, as the engine does, together with a MeshRenderer). An em is fontSize / 10 local units (the
    /// package's scale for world text: a 10 point text is one unit high).
    /// </summary>
    public partial class TextMeshPro : TMP_Text
    {
        internal override float UnitsPerPoint => 0.1f;
        internal override void GetBox(out Vector2 size, out Vector2 pivot)
        {
            var box = gameObject != null ? (TextContainer)gameObject.GetComponent(typeof(TextContainer)) : null;
            size = box ? box.size : Vector2.zero;
            pivot = box ? box.pivot : new Vector2(0.5f, 0.5f);
        }
        internal override void EnsureRequiredComponents()
        {
            if (gameObject == null || destroyed) return;
            if (!gameObject.GetComponent(typeof(TextContainer))) gameObject.AddComponent(typeof(TextContainer));
            if (!gameObject.GetComponent(typeof(MeshRenderer))) gameObject.AddComponent(typeof(MeshRenderer));
        }
        /// <summary>The object's MeshRenderer (added when missing).</summary>
        public Renderer renderer
        {
            get
            {
                EnsureRequiredComponents();
                return gameObject != null ? (Renderer)gameObject.GetComponent(typeof(MeshRenderer)) : null;
            }
        }
    }

    /// <summary>Canvas text. An em is fontSize canvas units (pixels). It has no box here (the engine's is its
    /// rect, which the scripts never size): its text wraps only at line breaks, around the object's origin.</summary>
    public partial class TextMeshProUGUI : TMP_Text
    {
        internal override float UnitsPerPoint => 1f;
        internal override void GetBox(out Vector2 size, out Vector2 pivot) { size = Vector2.zero; pivot = new Vector2(0.5f, 0.5f); }
    }
}
