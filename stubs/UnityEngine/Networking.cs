// Stand-in for the game engine's web requests (namespace UnityEngine.Networking). The scripts only say
// `using UnityEngine.Networking;` and make no request; C# needs a type in a namespace for that directive to compile.
namespace UnityEngine.Networking
{
    // Placeholder so that the namespace exists; the game uses no member of it.
    internal static class NamespacePlaceholder { }
}
