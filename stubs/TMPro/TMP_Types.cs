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

    /// <summary>Horizontal part in the low byte (1 left, 2 center, 4 right, 8 justified, 16 flush, 32 geometry
    /// center), vertical part above it (256 top, 512 middle, 1024 bottom, 2048 baseline, 4096 midline,
    /// 8192 capline), as in the package.</summary>
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264, TopFlush = 272, TopGeoAligned = 288,
        Left = 513, Center = 514, Right = 516, Justified = 520, Flush = 528, CenterGeoAligned = 544,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, BottomJustified = 1032, BottomFlush = 1040, BottomGeoAligned = 1056,
        BaselineLeft = 2049, Baseline = 2050, BaselineRight = 2052, BaselineJustified = 2056, BaselineFlush = 2064, BaselineGeoAligned = 2080,
        MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100, MidlineJustified = 4104, MidlineFlush = 4112, MidlineGeoAligned = 4128,
        CaplineLeft = 8193, Capline = 8194, CaplineRight = 8196, CaplineJustified = 8200, CaplineFlush = 8208, CaplineGeoAligned = 8224,
    }

    /// <summary>What happens to text past the box. Only <see cref="Page"/> changes the stand-in's layout (the
    /// lines are split into pages of the box height); the others let the text run on, as Overflow does.</summary>
    public enum TextOverflowModes { Overflow = 0, Ellipsis = 1, Masking = 2, Truncate = 3, ScrollRect = 4, Page = 5, Linked = 6 }

    /// <summary>Where the legacy text box is anchored on its object; sets the box's pivot.</summary>
    public enum TextContainerAnchors { TopLeft = 0, Top = 1, TopRight = 2, Left = 3, Middle = 4, Right = 5, BottomLeft = 6, Bottom = 7, BottomRight = 8, Custom = 9 }

    /// <summary>A font asset: a name (what the scripts compare) and a material. No glyphs; the stand-in's layout
    /// is monospace.</summary>
    public partial class TMP_FontAsset : UnityEngine.Object
    {
        public TMP_FontAsset() { }
        public TMP_FontAsset(string name) { this.name = name; }
        Material mat;
        public Material material { get => mat ??= new Material { name = name + " Material" }; set => mat = value; }
    }

    /// <summary>
    /// The legacy text box of a TextMeshPro object: its width and height are the box the text is laid out in
    /// (wrapping at the width when word wrapping is on, pages of the height in Page overflow mode). A width or
    /// height of 0 (the stand-in's default) means no box in that direction: no wrapping, no pages.
    /// The box sits on the object's origin at its pivot: local x from -pivot.x*width to (1-pivot.x)*width,
    /// local y from -pivot.y*height to (1-pivot.y)*height.
    /// </summary>
    public partial class TextContainer : MonoBehaviour
    {
        Vector2 boxSize;
        Vector2 boxPivot = new Vector2(0.5f, 0.5f);
        TextContainerAnchors anchor = TextContainerAnchors.Middle;

        public float width { get => boxSize.x; set => boxSize.x = Math.Max(0, value); }
        public float height { get => boxSize.y; set => boxSize.y = Math.Max(0, value); }
        public Vector2 size { get => boxSize; set { width = value.x; height = value.y; } }
        public Vector2 pivot
        {
            get => boxPivot;
            set { boxPivot = value; anchor = AnchorOf(value); }
        }
        public TextContainerAnchors anchorPosition
        {
            get => anchor;
            set { anchor = value; if (value != TextContainerAnchors.Custom) boxPivot = PivotOf(value); }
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
        static TextContainerAnchors AnchorOf(Vector2 p)
        {
            for (int i = 0; i < 9; i++)
            {
                var q = PivotOf((TextContainerAnchors)i);
                if (q.x == p.x && q.y == p.y) return (TextContainerAnchors)i;
            }
            return TextContainerAnchors.Custom;
        }
    }
}
