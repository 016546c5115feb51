// Stand-in for the UnityScript runtime's UnityScript.Lang.UnityRuntimeServices and UnityScript.Lang.Extensions:
// the helpers that converted `for (x in collection)` loops, `typeof(x)` and `builtinArray.length` call.
// Written from the converted scripts' calls.
using System;
using System.Collections;

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        /// <summary>
        /// The enumerator a converted for-in loop walks: empty for null, an index walk for a list (so that
        /// <see cref="Update"/> can write the loop variable back), the collection's own enumerator otherwise.
        /// A value that is not a collection cannot be walked and throws.
        /// </summary>
        public static IEnumerator GetEnumerator(object collection)
        {
            switch (collection)
            {
                case null: return System.Array.Empty<object>().GetEnumerator();
                case string s: return s.GetEnumerator();
                case IList list: return new ListEnumerator(list);
                case IEnumerable items: return items.GetEnumerator();
                case IEnumerator enumerator: return enumerator;
                default: throw new InvalidCastException("Cannot iterate over " + collection.GetType().FullName + ".");
            }
        }

        /// <summary>
        /// Called after the loop body touches the loop variable: when the loop walks a list and the variable now
        /// holds a different value of the same type as the current item (for example a changed struct), that
        /// value is written back into the list. Anything else (a dictionary's keys, an unchanged value, a value
        /// only converted for the loop) is left alone.
        /// </summary>
        public static void Update(IEnumerator enumerator, object newValue)
        {
            if (enumerator is ListEnumerator walk) walk.WriteBack(newValue);
        }

        /// <summary>The run-time type of a value; null for null.</summary>
        public static Type GetTypeOf(object value) => value?.GetType();

        sealed class ListEnumerator : IEnumerator
        {
            readonly IList list;
            readonly int startCount;
            int index = -1;

            internal ListEnumerator(IList list)
            {
                this.list = list;
                startCount = list.Count;
            }

            public object Current
            {
                get
                {
                    if (index < 0 || index >= list.Count) throw new InvalidOperationException("Enumeration has not started or has ended.");
                    return list[index];
                }
            }

            public bool MoveNext()
            {
                if (list.Count != startCount) throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
                if (index < list.Count) index++;
                return index < list.Count;
            }

            public void Reset() => index = -1;

            internal void WriteBack(object value)
            {
                if (index < 0 || index >= list.Count) return;
                object current = list[index];
                if (current == null || value == null || ReferenceEquals(current, value)) return;
                if (current.GetType() != value.GetType() || current.Equals(value)) return;
                list[index] = value;
            }
        }
    }

    /// <summary>The `.length` the scripts read on built-in arrays.</summary>
    public static class Extensions
    {
        public static int get_length(System.Array array) => array.Length;
    }
}
