// Stand-in for the text-mesh-pro package (namespace TMPro): its enums, the font asset and the legacy text box
// (TextContainer). Plain state holders; nothing is drawn. The values of the enums are the package's own, so a
// cast to int or a combination of flags means the same thing. Written from the scripts' calls.
using System;
using UnityEngine;

namespace TMPro
{
    /// <summary>Font style flags, combinable as in the package.</summary>
    [Flags]
    public enum FontStyles
    {
        Normal = 0x0,
        Bold = 0x1,
        Italic = 0x2,
        Underline = 0x4,
        LowerCase = 0x8,
        UpperCase = 0x10,
        SmallCaps = 0x20,
        Strikethrough = 0x40,
        Superscript = 0x80,
        Subscript = 0x100,
        Highlight = 0x200,
    }

    /// <summary>Horizontal part in the low byte (1 left, 2 center, 4 right, 8 justified), vertical part above it
    /// (256 top, 512 middle, 1024 bottom), as in the package.</summary>
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264,
        Left = 513, Center = 514, Right = 516, Justified = 520,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, BottomJustified = 1032,
    }

    /// <summary>Where the legacy text box is anchored on its object (the package's values: 0 top left to 8 bottom
    /// right, row by row); sets the box's pivot.</summary>
    public enum TextContainerAnchors { Left = 3, Middle = 4, Custom = 9 }

    /// <summary>A font asset: a name (what the scripts compare). No glyphs; the stand-in's layout is
    /// monospace.</summary>
    public partial class TMP_FontAsset : UnityEngine.Object
    {
        public TMP_FontAsset(string name) { this.name = name; }
    }

    /// <summary>
    /// The legacy text box of a TextMeshPro object: its width and height are the box the text is laid out in
    /// (wrapping at the width when word wrapping is on). A width or height of 0 (the stand-in's default) means no
    /// box in that direction: no wrapping.
    /// The box sits on the object's origin at its pivot: local x from -pivot.x*width to (1-pivot.x)*width,
    /// local y from -pivot.y*height to (1-pivot.y)*height.
    /// </summary>
    public partial class TextContainer : MonoBehaviour
    {
        Vector2 boxSize;
        Vector2 boxPivot = new Vector2(0.5f, 0.5f);

        public float width { get => boxSize.x; set => boxSize.x = Math.Max(0, value); }
        public float height { get => boxSize.y; set => boxSize.y = Math.Max(0, value); }
        public Vector2 size { get => boxSize; set { width = value.x; height = value.y; } }
        public Vector2 pivot { get => boxPivot; set => boxPivot = value; }
        /// <summary>Sets the pivot to the anchor's (Custom leaves it); the scripts only set it.</summary>
        public TextContainerAnchors anchorPosition
        {
            set { if (value != TextContainerAnchors.Custom) boxPivot = PivotOf(value); }
        }
        /// <summary>The box in the object's local space (see the class summary); setting it sets width and height.</summary>
        public Rect rect
        {
            get => new Rect(-boxPivot.x * width, -boxPivot.y * height, width, height);
            set { width = value.width; height = value.height; }
        }

        internal static Vector2 PivotOf(TextContainerAnchors a)
        {
            int i = (int)a;
            return new Vector2(i % 3 * 0.5f, 1 - i / 3 * 0.5f);
        }
    }
}
