// Stand-in for the AssetBundles helper library (asset bundle loading). The scripts only say `using AssetBundles;`
// and call nothing from it; C# needs a type in a namespace for that directive to compile.
namespace AssetBundles
{
    // Placeholder so that the namespace exists; the game uses no member of the library.
    internal static class NamespacePlaceholder { }
}
