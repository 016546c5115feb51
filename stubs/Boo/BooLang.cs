// Stand-in for the Boo script runtime's Boo.Lang types that the converted scripts use: the `Hash` dictionary
// and the `[DuckTyped]` marker. Written from the scripts' calls.
using System;
using System.Collections;

namespace Boo.Lang
{
    /// <summary>The script language's dictionary: a plain Hashtable (collection initialisers use Add).</summary>
    public class Hash : Hashtable
    {
        public Hash() { }
    }

    /// <summary>Marks a member whose values the script language typed at run time. It changes nothing here.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class DuckTypedAttribute : Attribute
    {
    }
}
