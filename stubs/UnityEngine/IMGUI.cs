// Stand-in for the game engine's immediate-mode GUI (the GUI class), which the debug overlays call from OnGUI.
// Nothing is drawn and nothing is clicked: Button answers false. The stand-in's frame loop does not send OnGUI;
// a test may call it. Written from the scripts' calls.
using UnityEngine;

namespace UnityEngine
{
    /// <summary>Draws nothing; Button answers false (nothing is ever clicked).</summary>
    public static partial class GUI
    {
        public static void Label(Rect position, string text) { }
        public static void Box(Rect position, string text) { }
        public static bool Button(Rect position, string text) => false;
    }
}
