// Stand-in for the Boo script runtime's Boo.Lang types that the converted scripts use: the `Hash` dictionary
// and the `[DuckTyped]` marker. Written from the scripts' calls.
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace Boo.Lang
{
    /// <summary>The script language's dictionary: a plain Hashtable (collection initialisers use Add).</summary>
    [Serializable]
    public class Hash : Hashtable
    {
        public Hash() { }

#pragma warning disable SYSLIB0051
        /// <summary>Lets the binary save format read a Hash back.</summary>
        protected Hash(SerializationInfo info, StreamingContext context) : base(info, context) { }
#pragma warning restore SYSLIB0051
    }

    /// <summary>Marks a member whose values the script language typed at run time. It changes nothing here.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class DuckTypedAttribute : Attribute
    {
    }
}
