// Stand-in for the UnityScript runtime's UnityScript.Lang.Array: the script language's growable, untyped list.
// Written from the converted scripts' calls (constructors, length, indexer, push/pop/Shift, remove, Join, sort,
// and the conversion from a built-in array).
using System;
using System.Collections;
using System.Globalization;

namespace UnityScript.Lang
{
    [Serializable]
    public class Array : CollectionBase
    {
        public Array() { }

        /// <summary>An array of <paramref name="length"/> nulls.</summary>
        public Array(int length)
        {
            if (length < 0) throw new ArgumentOutOfRangeException(nameof(length));
            for (int i = 0; i < length; i++) InnerList.Add(null);
        }

        /// <summary>An array holding the given items in order (a string[] passed here gives its strings).</summary>
        public Array(params object[] items)
        {
            if (items != null) InnerList.AddRange(items);
        }

        /// <summary>A built-in array becomes a script Array holding the same items.</summary>
        public static explicit operator Array(System.Array builtin)
        {
            if (builtin == null) return null;
            var result = new Array();
            foreach (object item in builtin) result.InnerList.Add(item);
            return result;
        }

        public int length => InnerList.Count;

        /// <summary>Reading past the end throws; writing past the end grows the array with nulls.</summary>
        public object this[int index]
        {
            get => InnerList[index];
            set
            {
                if (index < 0) throw new ArgumentOutOfRangeException(nameof(index));
                while (InnerList.Count <= index) InnerList.Add(null);
                InnerList[index] = value;
            }
        }

        /// <summary>Appends an item; returns the new length.</summary>
        public int push(object value)
        {
            InnerList.Add(value);
            return InnerList.Count;
        }

        public int Push(object value) => push(value);

        /// <summary>Appends an item; returns its index.</summary>
        public int Add(object value) => InnerList.Add(value);

        /// <summary>Removes and returns the last item (null when empty).</summary>
        public object pop()
        {
            int last = InnerList.Count - 1;
            if (last < 0) return null;
            object value = InnerList[last];
            InnerList.RemoveAt(last);
            return value;
        }

        /// <summary>Removes and returns the first item (null when empty).</summary>
        public object Shift()
        {
            if (InnerList.Count == 0) return null;
            object value = InnerList[0];
            InnerList.RemoveAt(0);
            return value;
        }

        /// <summary>Removes the first item equal to the value (numbers equal across types), if any.</summary>
        public void remove(object value)
        {
            for (int i = 0; i < InnerList.Count; i++)
            {
                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(InnerList[i], value))
                {
                    InnerList.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>The items as text joined by the separator; null items are empty.</summary>
        public string Join(string separator)
        {
            var parts = new string[InnerList.Count];
            for (int i = 0; i < parts.Length; i++) parts[i] = Text(InnerList[i]);
            return string.Join(separator ?? "", parts);
        }

        public string join(string separator) => Join(separator);

        /// <summary>Sorts in place: numbers by value (whatever their type), strings by ordinal, nulls first.</summary>
        public void Sort() => InnerList.Sort(ItemComparer.Instance);

        public void sort() => Sort();

        /// <summary>Reads as its items joined by commas.</summary>
        public override string ToString() => Join(",");

        static string Text(object v)
        {
            if (v == null) return "";
            if (v is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
            return v.ToString();
        }

        sealed class ItemComparer : IComparer
        {
            internal static readonly ItemComparer Instance = new ItemComparer();

            public int Compare(object a, object b)
            {
                if (a == null) return b == null ? 0 : -1;
                if (b == null) return 1;
                if (IsNumber(a) && IsNumber(b))
                    return Convert.ToDouble(a, CultureInfo.InvariantCulture)
                        .CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
                if (a is string sa && b is string sb) return string.CompareOrdinal(sa, sb);
                if (a.GetType() == b.GetType() && a is IComparable c) return c.CompareTo(b);
                return string.CompareOrdinal(Text(a), Text(b));
            }

            static bool IsNumber(object v) =>
                v is int || v is float || v is double || v is long || v is short || v is byte || v is sbyte
                || v is uint || v is ushort || v is ulong || v is decimal;
        }
    }
}
