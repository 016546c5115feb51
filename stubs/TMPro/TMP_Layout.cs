// The stand-in's own plain layout for the text-mesh-pro stand-in (not the package's code). It turns a TMP_Text's
// text into a TMP_TextInfo:
//
// * Rich text: tags the package knows (<b>, <i>, <u>, <s>, <color=..>, <#rrggbb>, <alpha=..>, <size=..>,
//   <link="id">, <font=..>, <uppercase>, <lowercase>, <smallcaps>, <mark>, <sup>, <sub>, <br>, <page>,
//   <noparse>, <align=..>, <cspace=..>, <indent=..>, <line-height=..>, <margin=..>, <mspace=..>, <nobr>,
//   <pos=..>, <rotate=..>, <space=..>, <style=..>, <voffset=..>, <width=..>, <sprite..>, ...) are not
//   characters; an unknown tag is shown as typed. The two-character sequences \n, \t and \r become the control
//   character, as the package does. Every other character (spaces and line breaks included) is one entry of
//   characterInfo.
// * Units: an em is fontSize * UnitsPerPoint (world text: fontSize / 10 local units; canvas text: fontSize
//   units). Monospace: every character advances half an em of its point size (a tab four times that, a line
//   break and \r nothing), plus characterSpacing / 100 em. A character's box is one em high: from its baseline
//   0.2 em down (descender) to 0.8 em up (ascender). A line is as high as its largest em; lines are
//   lineSpacing / 100 em (of fontSize) further apart.
// * Lines break after "\n" (and <br>), before <page>, and, when enableWordWrapping is on and the box has a
//   width, where the next character would pass the width: after the last space or hyphen of the line (spaces
//   stay at the end of the line they follow), before a CJK character, or, in a word longer than the line,
//   before the character. A trailing line break does not open an empty line; an empty text has no lines and no
//   pages.
// * Pages: everything is page 0 and pageCount is 1 (the package splits pages only in Page overflow mode, which
//   nothing sets here).
// * Placement in the box (TextMeshPro: its TextContainer; size 0 = a box of no extent at the object's origin):
//   left / center / right of the box width by the alignment's horizontal part (justified as left), top /
//   middle / bottom by its vertical part.
// * Words (wordInfo): runs of letters, digits and hyphens (and an apostrophe between two letters).
// * meshInfo[0]: four vertices a character (vertexIndex = 4 * character index), coloured with the text colour
//   or the <color> tag in force.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace TMPro
{
    internal static class TMP_Layout
    {
        /// <summary>Everything the layout depends on; the layout is rebuilt when it changes.</summary>
        internal readonly record struct Key(string Text, float FontSize, FontStyles Style, TextAlignmentOptions Alignment,
            float CharacterSpacing, float LineSpacing, bool Wrap, Vector2 Box, Vector2 Pivot, float UnitsPerPoint, Color Color);

        internal static Key KeyOf(TMP_Text t)
        {
            t.GetBox(out var size, out var pivot);
            return new Key(t.text, t.fontSize, t.fontStyle, t.alignment, t.characterSpacing, t.lineSpacing, t.enableWordWrapping,
                size, pivot, t.UnitsPerPoint, t.color);
        }

        struct Glyph
        {
            public char c;
            public float size;
            public Color32 color;
            public bool pageBreak;
        }
        sealed class LinkRec { public string id; public int first; public int count = -1; }
        sealed class Line { public int start, end; public float width, em; }

        // ---------------------------------------------------------------- parsing
        static readonly HashSet<string> ignoredTags = new HashSet<string>(StringComparer.Ordinal)
        {
            "font", "material", "align", "cspace", "indent", "line-height", "line-indent", "margin", "margin-left",
            "margin-right", "mspace", "nobr", "pos", "rotate", "space", "style", "voffset", "width", "gradient",
            "sprite", "a", "font-weight", "zwsp", "zwj",
        };
        static readonly Dictionary<string, FontStyles> styleTags = new Dictionary<string, FontStyles>(StringComparer.Ordinal)
        {
            ["b"] = FontStyles.Bold, ["i"] = FontStyles.Italic, ["u"] = FontStyles.Underline, ["s"] = FontStyles.Strikethrough,
            ["strikethrough"] = FontStyles.Strikethrough, ["mark"] = FontStyles.Highlight, ["sup"] = FontStyles.Superscript,
            ["sub"] = FontStyles.Subscript, ["uppercase"] = FontStyles.UpperCase, ["allcaps"] = FontStyles.UpperCase,
            ["lowercase"] = FontStyles.LowerCase, ["smallcaps"] = FontStyles.SmallCaps,
        };

        static List<Glyph> Parse(TMP_Text t, string text, List<LinkRec> links)
        {
            var glyphs = new List<Glyph>(text.Length);
            var sizes = new Stack<float>();
            var colors = new Stack<Color32>();
            var styleCounts = new Dictionary<FontStyles, int>();
            float size = t.fontSize;
            Color32 color = t.color;
            int link = -1;
            bool noparse = false, pageBreak = false;

            void Add(char c)
            {
                var style = t.fontStyle;
                foreach (var kv in styleCounts) if (kv.Value > 0) style |= kv.Key;
                if ((style & (FontStyles.UpperCase | FontStyles.SmallCaps)) != 0) c = char.ToUpperInvariant(c);
                else if ((style & FontStyles.LowerCase) != 0) c = char.ToLowerInvariant(c);
                glyphs.Add(new Glyph { c = c, size = size, color = color, pageBreak = pageBreak });
                pageBreak = false;
            }
            void CloseLink()
            {
                if (link >= 0) links[link].count = glyphs.Count - links[link].first;
                link = -1;
            }

            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '<')
                {
                    if (noparse)
                    {
                        if (string.Compare(text, i, "</noparse>", 0, 10, StringComparison.OrdinalIgnoreCase) == 0) { noparse = false; i += 9; continue; }
                    }
                    else
                    {
                        int close = text.IndexOf('>', i + 1);
                        if (close > i + 1)
                        {
                            string inner = text.Substring(i + 1, close - i - 1);
                            bool closing = inner.StartsWith("/");
                            string body = closing ? inner.Substring(1) : inner;
                            int eq = body.IndexOf('=');
                            string name = (eq >= 0 ? body.Substring(0, eq) : body.Split(' ')[0]).Trim().ToLowerInvariant();
                            string value = null;
                            if (eq >= 0)
                            {
                                int vs = eq + 1;
                                while (vs < body.Length && body[vs] == ' ') vs++;
                                int ve = body.Length;
                                while (ve > vs && body[ve - 1] == ' ') ve--;
                                if (ve - vs >= 2 && (body[vs] == '"' || body[vs] == '\'') && body[ve - 1] == body[vs]) { vs++; ve--; }
                                value = body.Substring(vs, ve - vs);
                            }
                            bool handled = true;
                            if (!closing && name.StartsWith("#")) { if (TryColor(name, out var hc)) { colors.Push(color); color = hc; } else handled = false; }
                            else if (styleTags.TryGetValue(name, out var st))
                            {
                                styleCounts.TryGetValue(st, out int n);
                                styleCounts[st] = closing ? Math.Max(0, n - 1) : n + 1;
                            }
                            else switch (name)
                            {
                                case "color":
                                    if (closing) { if (colors.Count > 0) color = colors.Pop(); else color = t.color; }
                                    else if (value != null && TryColor(value, out var cc)) { colors.Push(color); color = cc; }
                                    else handled = false;
                                    break;
                                case "alpha":
                                    if (!closing && value != null && value.StartsWith("#") && value.Length == 3 &&
                                        byte.TryParse(value.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var a)) color.a = a;
                                    else if (!closing) handled = false;
                                    break;
                                case "size":
                                    if (closing) { size = sizes.Count > 0 ? sizes.Pop() : t.fontSize; }
                                    else if (value != null && TrySize(value, t.fontSize, size, out var sz)) { sizes.Push(size); size = sz; }
                                    else handled = false;
                                    break;
                                case "link":
                                    CloseLink();
                                    if (!closing)
                                    {
                                        links.Add(new LinkRec { id = value ?? "", first = glyphs.Count });
                                        link = links.Count - 1;
                                    }
                                    break;
                                case "br":
                                    if (!closing) Add('\n');
                                    break;
                                case "page":
                                    if (!closing) pageBreak = true;
                                    break;
                                case "noparse":
                                    if (!closing) noparse = true;
                                    break;
                                default:
                                    handled = ignoredTags.Contains(name);
                                    break;
                            }
                            if (handled) { i = close; continue; }
                        }
                    }
                }
                if (c == '\\' && i + 1 < text.Length)
                {
                    char n = text[i + 1];
                    char ctrl = n == 'n' ? '\n' : n == 't' ? '\t' : n == 'r' ? '\r' : '\0';
                    if (ctrl != '\0') { Add(ctrl); i++; continue; }
                }
                Add(c);
            }
            CloseLink();
            return glyphs;
        }

        static readonly Dictionary<string, Color32> namedColors = new Dictionary<string, Color32>(StringComparer.OrdinalIgnoreCase)
        {
            ["black"] = new Color32(0, 0, 0, 255), ["blue"] = new Color32(0, 0, 255, 255), ["green"] = new Color32(0, 255, 0, 255),
            ["orange"] = new Color32(255, 128, 0, 255), ["purple"] = new Color32(160, 32, 240, 255), ["red"] = new Color32(255, 0, 0, 255),
            ["white"] = new Color32(255, 255, 255, 255), ["yellow"] = new Color32(255, 255, 0, 255),
        };
        static bool TryColor(string v, out Color32 c)
        {
            c = default;
            if (namedColors.TryGetValue(v, out c)) return true;
            if (!v.StartsWith("#")) return false;
            string h = v.Substring(1);
            if (h.Length == 3 || h.Length == 4)
            {
                var sb = new StringBuilder();
                foreach (var ch in h) sb.Append(ch).Append(ch);
                h = sb.ToString();
            }
            if (h.Length == 6) h += "FF";
            if (h.Length != 8 || !uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint x)) return false;
            c = new Color32((byte)(x >> 24), (byte)(x >> 16), (byte)(x >> 8), (byte)x);
            return true;
        }
        static bool TrySize(string v, float baseSize, float current, out float size)
        {
            size = current;
            v = v.Trim();
            float f;
            if (v.EndsWith("%")) { if (!Num(v.Substring(0, v.Length - 1), out f)) return false; size = baseSize * f / 100f; return true; }
            if (v.EndsWith("em")) { if (!Num(v.Substring(0, v.Length - 2), out f)) return false; size = baseSize * f; return true; }
            if (v.EndsWith("px")) v = v.Substring(0, v.Length - 2);
            if (!Num(v, out f)) return false;
            size = v.StartsWith("+") || v.StartsWith("-") ? baseSize + f : f;
            return true;
        }
        static bool Num(string s, out float f) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);

        // ---------------------------------------------------------------- line breaking
        static bool IsWhite(char c) => char.IsWhiteSpace(c) || c == '\u200B';
        static bool IsCJK(char c) =>
            (c > 0x1100 && c < 0x11ff) || (c > 0x2E80 && c < 0x9FFF) || (c > 0xA960 && c < 0xA97F) || (c > 0xAC00 && c < 0xD7FF) ||
            (c > 0xF900 && c < 0xFAFF) || (c > 0xFE30 && c < 0xFE4F) || (c > 0xFF00 && c < 0xFFEF);
        static float Em(TMP_Text t, float size) => size * t.UnitsPerPoint;
        static float Advance(TMP_Text t, in Glyph g)
        {
            if (g.c == '\n' || g.c == '\r' || g.c == '\u200B') return 0;
            float em = Em(t, g.size);
            return (g.c == '\t' ? 4 : 1) * 0.5f * em + t.characterSpacing * 0.01f * em;
        }

        static List<Line> BreakLines(TMP_Text t, List<Glyph> g, float wrapWidth)
        {
            var lines = new List<Line>();
            int n = g.Count, start = 0, lastBreak = -1;
            float x = 0;
            void Close(int end)
            {
                if (end >= start)
                {
                    var line = new Line { start = start, end = end };
                    float w = 0, pen = 0, em = 0;
                    for (int k = start; k <= end; k++)
                    {
                        pen += Advance(t, g[k]);
                        if (!IsWhite(g[k].c)) w = pen;
                        em = Math.Max(em, Em(t, g[k].size));
                    }
                    line.width = w;
                    line.em = em > 0 ? em : Em(t, t.fontSize);
                    lines.Add(line);
                }
                start = end + 1;
                x = 0;
                lastBreak = -1;
            }
            for (int i = 0; i < n; i++)
            {
                if (g[i].pageBreak && i > start) Close(i - 1);
                if (g[i].c == '\n') { Close(i); continue; }
                float adv = Advance(t, g[i]);
                if (wrapWidth > 0 && !IsWhite(g[i].c) && i > start && x + adv > wrapWidth + 1e-4f)
                {
                    int newStart = !IsCJK(g[i].c) && lastBreak >= start ? lastBreak + 1 : i;
                    Close(newStart - 1);
                    for (int k = start; k < i; k++) x += Advance(t, g[k]);
                }
                x += adv;
                char c = g[i].c;
                if (IsWhite(c) || c == '-' || IsCJK(c) || (i + 1 < n && IsCJK(g[i + 1].c))) lastBreak = i;
            }
            if (start < n) Close(n - 1);
            return lines;
        }

        static bool IsWordChar(List<Glyph> g, int i)
        {
            char c = g[i].c;
            if (char.IsLetterOrDigit(c) || c == '-' || c == '\u00AD' || c == '\u2010' || c == '\u2011') return true;
            return (c == '\'' || c == '\u2019') && i > 0 && i + 1 < g.Count && char.IsLetterOrDigit(g[i - 1].c) && char.IsLetterOrDigit(g[i + 1].c);
        }

        // ---------------------------------------------------------------- the layout
        internal static TMP_TextInfo Build(TMP_Text t)
        {
            var info = new TMP_TextInfo(t);
            var linkRecs = new List<LinkRec>();
            var g = Parse(t, t.text ?? "", linkRecs);
            int n = g.Count;
            t.GetBox(out var box, out var pivot);
            float wrapWidth = t.enableWordWrapping && box.x > 0 ? box.x : 0;
            var lines = BreakLines(t, g, wrapWidth);
            float gap = t.lineSpacing * 0.01f * Em(t, t.fontSize);

            // placement
            float xMin = -pivot.x * box.x, xMax = (1 - pivot.x) * box.x;
            float yMax = (1 - pivot.y) * box.y, yMin = -pivot.y * box.y;
            int h = (int)t.alignment & 0xFF, v = (int)t.alignment & ~0xFF;
            var chars = new TMP_CharacterInfo[Math.Max(8, NextPow2(n))];
            var lineInfo = new TMP_LineInfo[lines.Count];
            int pageCount = lines.Count == 0 ? 0 : 1;
            var pageInfo = new TMP_PageInfo[pageCount];
            if (pageCount > 0)
            {
                pageInfo[0].firstCharacterIndex = lines[0].start;
                pageInfo[0].lastCharacterIndex = lines[lines.Count - 1].end;
            }
            float blockH = 0;
            for (int k = 0; k < lines.Count; k++) blockH += (k > 0 ? gap : 0) + lines[k].em;
            float top = v == 256 ? yMax : v == 1024 ? yMin + blockH : (yMax + yMin) / 2 + blockH / 2;
            for (int k = 0; k < lines.Count; k++)
            {
                var line = lines[k];
                float baseline = top - 0.8f * line.em;
                float x = h == 2 || h == 32 ? (xMin + xMax) / 2 - line.width / 2 : h == 4 ? xMax - line.width : xMin;
                ref var L = ref lineInfo[k];
                L.firstCharacterIndex = line.start; L.lastCharacterIndex = line.end;
                L.ascender = top; L.baseline = baseline; L.descender = baseline - 0.2f * line.em;
                for (int i = line.start; i <= line.end; i++)
                {
                    var gl = g[i];
                    float adv = Advance(t, gl), em = Em(t, gl.size);
                    ref var ci = ref chars[i];
                    ci.character = gl.c; ci.lineNumber = k; ci.vertexIndex = 4 * i;
                    ci.isVisible = !IsWhite(gl.c) && !char.IsControl(gl.c);
                    ci.pointSize = gl.size; ci.color = gl.color;
                    ci.ascender = baseline + 0.8f * em; ci.descender = baseline - 0.2f * em;
                    ci.topLeft = new Vector3(x, ci.ascender, 0); ci.bottomLeft = new Vector3(x, ci.descender, 0);
                    ci.topRight = new Vector3(x + adv, ci.ascender, 0); ci.bottomRight = new Vector3(x + adv, ci.descender, 0);
                    x += adv;
                }
                top -= line.em + gap;
            }

            // words
            var words = new List<TMP_WordInfo>();
            for (int i = 0; i < n;)
            {
                if (!IsWordChar(g, i)) { i++; continue; }
                int s = i;
                while (i < n && IsWordChar(g, i)) i++;
                words.Add(new TMP_WordInfo { firstCharacterIndex = s, lastCharacterIndex = i - 1 });
            }

            // links
            var links = new TMP_LinkInfo[linkRecs.Count];
            for (int k = 0; k < links.Length; k++)
            {
                var r = linkRecs[k];
                links[k] = new TMP_LinkInfo
                {
                    hashCode = TMP_TextUtilities.GetSimpleHashCode(r.id),
                    linkTextfirstCharacterIndex = r.first, linkTextLength = r.count,
                };
            }

            // mesh: four vertices a character
            var verts = new Vector3[4 * n];
            var cols = new Color32[4 * n];
            for (int i = 0; i < n; i++)
            {
                verts[4 * i] = chars[i].bottomLeft; verts[4 * i + 1] = chars[i].topLeft;
                verts[4 * i + 2] = chars[i].topRight; verts[4 * i + 3] = chars[i].bottomRight;
                cols[4 * i] = cols[4 * i + 1] = cols[4 * i + 2] = cols[4 * i + 3] = chars[i].color;
            }
            var mesh = new Mesh { name = "TextMeshPro Mesh", vertices = (Vector3[])verts.Clone(), colors32 = (Color32[])cols.Clone() };

            info.characterCount = n;
            info.characterInfo = chars;
            info.lineCount = lines.Count;
            info.lineInfo = lineInfo;
            info.pageCount = pageCount;
            info.pageInfo = pageInfo;
            info.wordCount = words.Count;
            info.wordInfo = words.ToArray();
            info.linkCount = links.Length;
            info.linkInfo = links;
            info.meshInfo = new[] { new TMP_MeshInfo { mesh = mesh, colors32 = cols } };
            return info;
        }
        static int NextPow2(int n) { int p = 1; while (p < n) p <<= 1; return p; }

        // ---------------------------------------------------------------- queries
        /// <summary>Whether the player sees character i now: within maxVisibleCharacters.</summary>
        internal static bool IsShown(TMP_Text t, int i) => i < t.maxVisibleCharacters;
        internal static Bounds ShownBounds(TMP_Text t)
        {
            var info = t.textInfo;
            bool any = false;
            Vector3 min = Vector3.zero, max = Vector3.zero;
            for (int i = 0; i < info.characterCount; i++)
            {
                var ci = info.characterInfo[i];
                if (!ci.isVisible || !IsShown(t, i)) continue;
                if (!any) { min = ci.bottomLeft; max = ci.topRight; any = true; continue; }
                min = new Vector3(Math.Min(min.x, ci.bottomLeft.x), Math.Min(min.y, ci.bottomLeft.y), 0);
                max = new Vector3(Math.Max(max.x, ci.topRight.x), Math.Max(max.y, ci.topRight.y), 0);
            }
            return any ? new Bounds((min + max) / 2, max - min) : new Bounds(Vector3.zero, Vector3.zero);
        }
        /// <summary>Widest line of the text unwrapped; total height of its lines wrapped as in the box.</summary>
        internal static Vector2 Preferred(TMP_Text t)
        {
            t.GetBox(out var box, out _);
            float wrap = t.enableWordWrapping && box.x > 0 ? box.x : 0;
            return new Vector2(Measure(t, t.text, 0).x, Measure(t, t.text, wrap).y);
        }
        static Vector2 Measure(TMP_Text t, string text, float wrap)
        {
            var g = Parse(t, text, new List<LinkRec>());
            var lines = BreakLines(t, g, wrap);
            float gap = t.lineSpacing * 0.01f * Em(t, t.fontSize), w = 0, hgt = 0;
            for (int i = 0; i < lines.Count; i++) { w = Math.Max(w, lines[i].width); hgt += (i > 0 ? gap : 0) + lines[i].em; }
            return new Vector2(w, hgt);
        }
    }
}
