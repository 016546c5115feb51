// Stand-in for the Boo script runtime's Boo.Lang.Runtime.RuntimeServices: the dynamic operations (truthiness,
// equality, '+', conversions and unboxing) that the converted scripts call on values typed at run time.
// Written from the scripts' calls and the semantics in DESIGN.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        // ---- truthiness ---------------------------------------------------------------------------------

        /// <summary>
        /// The script language's truth test: null, false, numeric zero, '\0', the empty string and a destroyed
        /// engine object are false; everything else is true.
        /// </summary>
        public static bool ToBool(object value)
        {
            switch (value)
            {
                case null: return false;
                case bool b: return b;
                case string s: return s.Length != 0;
                case char c: return c != '\0';
                case UnityEngine.Object o: return o; // the engine object's own test: false once destroyed
            }
            if (IsNumber(value)) return !IsZero(value);
            return true;
        }

        // ---- equality -----------------------------------------------------------------------------------

        /// <summary>
        /// The script language's '==': numbers are equal by value whatever their type (3 == 3.0f == 3L), a
        /// destroyed engine object equals null, everything else uses Equals.
        /// </summary>
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (ReferenceEquals(lhs, rhs)) return true;
            if (lhs == null) return rhs is UnityEngine.Object ro && !ro;
            if (rhs == null) return lhs is UnityEngine.Object lo && !lo;
            if (IsNumber(lhs) && IsNumber(rhs)) return NumericEquals(lhs, rhs);
            if (lhs is UnityEngine.Object a && rhs is UnityEngine.Object b) return a == b;
            return lhs.Equals(rhs);
        }

        // ---- '+' ----------------------------------------------------------------------------------------
        // The scripts only add where one side is typed string, so '+' is always text here: the other side is
        // joined as its text (null as empty, numbers in the invariant culture, so 2.5f reads "2.5").

        public static string op_Addition(string lhs, string rhs) => string.Concat(lhs, rhs);

        public static string op_Addition(string lhs, object rhs) => string.Concat(lhs, ToText(rhs));

        public static string op_Addition(object lhs, string rhs) => string.Concat(ToText(lhs), rhs);

        // ---- conversions --------------------------------------------------------------------------------

        /// <summary>
        /// Converts a value to the given type: a value that already is of that type comes back as it is; null
        /// gives the type's default; numbers, numeric strings and bools convert between each other; anything
        /// converts to string; user-defined conversion operators apply, and a list (not a dictionary) converts to
        /// a built-in array or a script Array.
        /// Throws InvalidCastException when there is no conversion.
        /// </summary>
        public static object Coerce(object value, Type toType)
        {
            if (toType == null) throw new ArgumentNullException(nameof(toType));
            if (value == null) return toType.IsValueType ? Activator.CreateInstance(toType) : null;
            if (toType.IsInstanceOfType(value)) return value;

            Type underlying = Nullable.GetUnderlyingType(toType);
            if (underlying != null) return Coerce(value, underlying);

            if (toType == typeof(string)) return ToText(value);
            if (toType == typeof(bool)) return ToBoolean(value);
            if (toType.IsEnum) return ToEnum(value, toType);
            if (toType == typeof(char)) return ToChar(value);
            if (IsNumericType(toType)) return ToNumber(value, toType);

            if (TryUserConversion(value, toType, out object converted)) return converted;

            if (toType.IsArray && value is IEnumerable items && !(value is string) && !(value is IDictionary))
            {
                Type element = toType.GetElementType();
                var list = new List<object>();
                foreach (object item in items) list.Add(Coerce(item, element));
                System.Array result = System.Array.CreateInstance(element, list.Count);
                for (int i = 0; i < list.Count; i++) result.SetValue(list[i], i);
                return result;
            }
            if (toType == typeof(UnityScript.Lang.Array) && value is IEnumerable seq && !(value is string) && !(value is IDictionary))
            {
                var array = new UnityScript.Lang.Array();
                foreach (object item in seq) array.Add(item);
                return array;
            }
            throw new InvalidCastException("Cannot convert " + TypeName(value) + " to " + toType.FullName + ".");
        }

        public static float UnboxSingle(object value) => value is float f ? f : (float)Coerce(value, typeof(float));

        public static int UnboxInt32(object value) => value is int i ? i : (int)Coerce(value, typeof(int));

        public static bool UnboxBoolean(object value) => value is bool b ? b : (bool)Coerce(value, typeof(bool));

        // ---- helpers ------------------------------------------------------------------------------------

        static bool IsNumber(object v) =>
            v is int || v is float || v is double || v is long || v is short || v is byte || v is sbyte
            || v is uint || v is ushort || v is ulong || v is decimal;

        static bool IsFloating(object v) => v is float || v is double || v is decimal;

        static bool IsNumericType(Type t) =>
            t == typeof(int) || t == typeof(float) || t == typeof(double) || t == typeof(long) || t == typeof(short)
            || t == typeof(byte) || t == typeof(sbyte) || t == typeof(uint) || t == typeof(ushort)
            || t == typeof(ulong) || t == typeof(decimal);

        static bool IsZero(object v)
        {
            switch (v)
            {
                case float f: return f == 0f;
                case double d: return d == 0d;
                case decimal m: return m == 0m;
                case ulong u: return u == 0UL;
                default: return Convert.ToInt64(v, CultureInfo.InvariantCulture) == 0L;
            }
        }

        static bool NumericEquals(object a, object b)
        {
            if (a is decimal || b is decimal)
            {
                if (a is float || a is double || b is float || b is double)
                    return Convert.ToDouble(a, CultureInfo.InvariantCulture) == Convert.ToDouble(b, CultureInfo.InvariantCulture);
                return Convert.ToDecimal(a, CultureInfo.InvariantCulture) == Convert.ToDecimal(b, CultureInfo.InvariantCulture);
            }
            if (IsFloating(a) || IsFloating(b))
            {
                // A float compared with a double is compared at float precision, so 0.1f equals 0.1.
                if ((a is float && b is double) || (a is double && b is float))
                    return Convert.ToSingle(a, CultureInfo.InvariantCulture) == Convert.ToSingle(b, CultureInfo.InvariantCulture);
                return Convert.ToDouble(a, CultureInfo.InvariantCulture) == Convert.ToDouble(b, CultureInfo.InvariantCulture);
            }
            return Convert.ToDecimal(a, CultureInfo.InvariantCulture) == Convert.ToDecimal(b, CultureInfo.InvariantCulture);
        }

        /// <summary>How a value reads when joined to text: null is empty, numbers use the invariant culture.</summary>
        static string ToText(object v)
        {
            if (v == null) return "";
            if (v is string s) return s;
            if (v is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
            return v.ToString();
        }

        static string TypeName(object v) => v == null ? "null" : v.GetType().FullName;

        static bool ToBoolean(object value)
        {
            if (value is string s)
            {
                s = s.Trim();
                if (bool.TryParse(s, out bool b)) return b;
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d != 0;
                throw new InvalidCastException("Cannot convert \"" + s + "\" to System.Boolean.");
            }
            return ToBool(value);
        }

        static char ToChar(object value)
        {
            if (value is string s && s.Length == 1) return s[0];
            if (IsNumber(value)) return (char)(ushort)ToNumber(value, typeof(ushort));
            throw new InvalidCastException("Cannot convert " + TypeName(value) + " to System.Char.");
        }

        static object ToEnum(object value, Type enumType)
        {
            if (value is string s) return Enum.Parse(enumType, s.Trim(), true);
            object n = ToNumber(value, typeof(long));
            return Enum.ToObject(enumType, (long)n);
        }

        /// <summary>
        /// Converts numbers, bools, chars and numeric strings to a numeric type. A fraction converts to a whole
        /// type by dropping the fraction (as a cast does); a value out of the type's range throws.
        /// </summary>
        static object ToNumber(object value, Type toType)
        {
            var inv = CultureInfo.InvariantCulture;
            object source;
            switch (value)
            {
                case bool b: source = b ? 1 : 0; break;
                case char c: source = (int)c; break;
                case string s:
                {
                    s = s.Trim();
                    if (long.TryParse(s, NumberStyles.Integer, inv, out long l)) source = l;
                    else if (double.TryParse(s, NumberStyles.Float, inv, out double d)) source = d;
                    else throw new InvalidCastException("Cannot convert \"" + s + "\" to " + toType.FullName + ".");
                    break;
                }
                default:
                    if (value is Enum) source = Convert.ToInt64(value, inv);
                    else if (IsNumber(value)) source = value;
                    else throw new InvalidCastException("Cannot convert " + TypeName(value) + " to " + toType.FullName + ".");
                    break;
            }
            bool wholeTarget = toType != typeof(float) && toType != typeof(double) && toType != typeof(decimal);
            if (wholeTarget)
            {
                if (source is float f) source = Math.Truncate((double)f);
                else if (source is double d) source = Math.Truncate(d);
                else if (source is decimal m) source = Math.Truncate(m);
            }
            return Convert.ChangeType(source, toType, inv);
        }

        static bool TryUserConversion(object value, Type toType, out object result)
        {
            foreach (Type owner in new[] { toType, value.GetType() })
            {
                foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
                {
                    if (m.Name != "op_Implicit" && m.Name != "op_Explicit") continue;
                    if (!toType.IsAssignableFrom(m.ReturnType)) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != 1 || !ps[0].ParameterType.IsInstanceOfType(value)) continue;
                    result = m.Invoke(null, new[] { value });
                    return true;
                }
            }
            result = null;
            return false;
        }
    }
}
