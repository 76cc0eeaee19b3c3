/*
 * Shared helpers: inclusive range checks and clamping for any comparable type, and
 * string-to-number parsing that returns a default instead of throwing. The XML attribute readers
 * are built on those parsers, and the "#" hex colour routines parse and format ARGB text.
 * Full-width and half-width conversion goes through the Visual Basic runtime, and two Dispose
 * extensions accept a null receiver. For the attribute readers, a missing attribute yields the
 * supplied default, and so does a present but unparsable one, apart from the CSV reader.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using System.Collections.Generic;

namespace Umashi
{
    static class Util
    {
        /// <summary>
        /// HandleRef keeps the managed owner of the path handle alive for the duration of the
        /// native GDI+ call.
        /// </summary>
        [DllImport("gdiplus.dll")]
        public static extern int GdipWindingModeOutline(HandleRef path, IntPtr matrix, float flatness);


        /// <summary>
        /// Inclusive at both ends, so IsBetween(5, 1, 5) is true. When start is greater than end,
        /// nothing matches.
        /// </summary>
        public static bool IsBetween<T>(T item, T start, T end)
        {
            return Comparer<T>.Default.Compare(item, start) >= 0
                && Comparer<T>.Default.Compare(item, end) <= 0;
        }
        /// <summary>
        /// Clamps item into [min, max], with min given first: MinMax(0, 12, 10) is 10 and MinMax(0,
        /// -3, 10) is 0. If min exceeds max, the min test wins, so MinMax(10, 5, 0) is 10.
        /// </summary>
        public static T MinMax<T>(T min, T item, T max)
        {
            if (Comparer<T>.Default.Compare(min, item) > 0)
            {
                return min;
            }
            if (Comparer<T>.Default.Compare(item, max) > 0)
            {
                return max;
            }
            return item;
        }

        public static Direction GetDirection(string v)
        {
            // Case-insensitive through ToLower; any other text, including an empty string, maps to
            // Direction.None.
            switch (v.ToLower())
            {
                case "horizontal":
                    return Direction.Horizontal;
                case "vertical":
                    return Direction.Vertical;
            }
            return Direction.None;
        }
        public static int SafeParse(string val, int def = 0)
        {
            if (val == null)
            {
                return def;
            }
            int r;
            // Int32.TryParse accepts surrounding whitespace and a sign but fails on overflow, so
            // "99999999999" gives def.
            if (Int32.TryParse(val, out r))
            {
                return r;
            }
            return def;
        }
        public static int SafeToInt(this string val, int def = 0)
        {
            return SafeParse(val, def);
        }
        /// <summary>
        /// Null or empty gives def. Otherwise every comma piece is parsed on its own, and bad
        /// pieces become 0 rather than def, so "1,,x,4" gives [1,0,0,4].
        /// </summary>
        public static int[] SafeToIntArray(this string val, int[] def = null)
        {
            if (val == null || val.Length == 0)
            {
                return def;
            }
            var csv = val.Split(',');
            return Array.ConvertAll(csv, x => x.SafeToInt());
        }
        /// <summary>
        /// NaN as the default lets callers tell a failed parse from a real zero.
        /// </summary>
        public static float SafeParseF(string val, float def = float.NaN)
        {
            if (val == null)
            {
                return def;
            }
            float r;
            if (float.TryParse(val, out r))
            {
                return r;
            }
            return def;
        }
        public static string GetDataDir()
        {
            // The Data folder next to the executable.
            return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Data");
        }
        public static string SafeGetAttributeString(this XElement node, string name, string defaultValue = "")
        {
            if (node.Attribute(name) != null)
            {
                return node.Attribute(name).Value;
            }

            return defaultValue;
        }
        public static bool SafeHasAttribute(this XElement node, string name)
        {
            return node.Attribute(name) != null;
        }
        /// <summary>
        /// Anything shorter than four characters or not starting with '#' gives the default, as do
        /// lengths 6, 8 and over 9. The short forms do not repeat digits, so "#f80" gives R=15,
        /// G=8, B=0. Without an alpha part, FromArgb sets alpha to 255.
        /// </summary>
        public static Color ParseColorString(string v, Color defaultValue = new Color())
        {
            if (v.Length < 4)
            {
                return defaultValue;
            }
            if (v[0] != '#')
            {
                return defaultValue;
            }
            byte a, r, g, b;
            switch (v.Length)
            {
                case 4: // #rgb
                    if (byte.TryParse(v.Substring(1, 1), System.Globalization.NumberStyles.HexNumber, null, out r) &&
                        byte.TryParse(v.Substring(2, 1), System.Globalization.NumberStyles.HexNumber, null, out g) &&
                        byte.TryParse(v.Substring(3, 1), System.Globalization.NumberStyles.HexNumber, null, out b))
                    {
                        return Color.FromArgb(r, g, b);
                    }
                    break;
                case 5: // #argb
                    if (byte.TryParse(v.Substring(1, 1), System.Globalization.NumberStyles.HexNumber, null, out a) &&
                        byte.TryParse(v.Substring(2, 1), System.Globalization.NumberStyles.HexNumber, null, out r) &&
                        byte.TryParse(v.Substring(3, 1), System.Globalization.NumberStyles.HexNumber, null, out g) &&
                        byte.TryParse(v.Substring(4, 1), System.Globalization.NumberStyles.HexNumber, null, out b))
                    {
                        return Color.FromArgb(a, r, g, b);
                    }
                    break;
                case 7: // #rrggbb
                    if (byte.TryParse(v.Substring(1, 2), System.Globalization.NumberStyles.HexNumber, null, out r) &&
                        byte.TryParse(v.Substring(3, 2), System.Globalization.NumberStyles.HexNumber, null, out g) &&
                        byte.TryParse(v.Substring(5, 2), System.Globalization.NumberStyles.HexNumber, null, out b))
                    {
                        return Color.FromArgb(r, g, b);
                    }
                    break;
                case 9: // #aarrggbb
                    if (byte.TryParse(v.Substring(1, 2), System.Globalization.NumberStyles.HexNumber, null, out a) &&
                        byte.TryParse(v.Substring(3, 2), System.Globalization.NumberStyles.HexNumber, null, out r) &&
                        byte.TryParse(v.Substring(5, 2), System.Globalization.NumberStyles.HexNumber, null, out g) &&
                        byte.TryParse(v.Substring(7, 2), System.Globalization.NumberStyles.HexNumber, null, out b))
                    {
                        return Color.FromArgb(a, r, g, b);
                    }
                    break;
            }

            return defaultValue;
        }

        public static string ToColorString(Color color)
        {
            // Always writes the nine-character #AARRGGBB form, e.g. "#FFFF0000" for opaque red,
            // which ParseColorString reads back through its nine-character case.
            return "#" + color.A.ToString("X2") + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
        }
        public static Color[] ParseColorStringArray(string str)
        {
            // Pieces are not trimmed, so in "#fff, #000" the second piece starts with a space,
            // fails the '#' test and becomes an empty Color.
            var csv = str.Split(',');
            return Array.ConvertAll(csv, s => ParseColorString(s));
        }

        public static string ToColorStringArray(Color[] colors)
        {
            return string.Join(",", Array.ConvertAll(colors, c => ToColorString(c)));
        }

        public static Color SafeGetAttributeColor(this XElement node, string name, Color defaultValue = new Color())
        {
            if (node.Attribute(name) != null)
            {
                return ParseColorString(node.Attribute(name).Value, defaultValue);
            }
            return defaultValue;
        }
        public static int SafeGetAttributeInt(this XElement node, string name, int defaultValue = 0)
        {
            if (node.Attribute(name) != null)
            {
                return SafeParse(node.Attribute(name).Value, defaultValue);
            }
            return defaultValue;
        }
        public static int[] SafeGetAttributeIntCSV(this XElement node, string name, int[] defaultValue = null)
        {
            if (node.Attribute(name) != null)
            {
                string[] csv = node.Attribute(name).Value.Split(',');
                // Unlike SafeToIntArray, an empty attribute value still yields [0] instead of the
                // default, because splitting "" gives one empty piece.
                return Array.ConvertAll(csv, x => SafeParse(x, 0));
            }
            return defaultValue;
        }

        public static float SafeGetAttributeFloat(this XElement node, string name, float defaultValue = 0.0f)
        {
            if (node.Attribute(name) != null)
            {
                return SafeParseF(node.Attribute(name).Value, defaultValue);
            }
            return defaultValue;
        }
        public static bool SafeIsAttributePercent(this XElement node, string name)
        {
            var a = node.Attribute(name);
            return a != null && a.Value.EndsWith("%");
        }
        public static float SafeGetAttributePercent(this XElement node, string name, float defaultValue = 0.0f)
        {
            var a = node.Attribute(name);
            if (a != null)
            {
                // Drops the last character without checking it, so callers test
                // SafeIsAttributePercent first. For example, "50%" becomes 50 / 100 = 0.5.
                return SafeParseF(a.Value.Substring(0, a.Value.Length - 1), defaultValue) / 100.0f;
            }
            return defaultValue;
        }
        public static float SafeGetAttributeFloatOrPercent(this XElement node, string name, float baseValue, float defaultValue = 0.0f)
        {
            if (!node.SafeHasAttribute(name))
            {
                return defaultValue;
            }
            // Percent values scale baseValue, while plain numbers are absolute: with baseValue
            // 200, "25%" gives 50 and "30" gives 30.
            if (node.SafeIsAttributePercent(name))
            {
                return baseValue * node.SafeGetAttributePercent(name, defaultValue);
            }

            return node.SafeGetAttributeFloat(name, defaultValue);
        }

        public static string ToHankaku(string value)
        {
            return Strings.StrConv(value, VbStrConv.Narrow);
        }
        public static string ToZenkaku(string value)
        {
            return Strings.StrConv(value, VbStrConv.Wide);
        }
        public static string ToHankakuAlnum(string value)
        {
            // Only runs of full-width digits, Latin letters, colon, minus and ideographic space
            // are narrowed; other text, such as kana, is left as is, unlike ToHankaku.
            var r = new Regex(@"[０-９Ａ-Ｚａ-ｚ：－　]+");
            return r.Replace(value, m => Strings.StrConv(m.Value, VbStrConv.Narrow));
        }

        /// <summary>
        /// Extension methods are static calls, so this runs even when si is null and then does
        /// nothing.
        /// </summary>
        public static void SafeDispose(this ScriptInfo si)
        {
            if (si != null)
                si.Dispose();
        }
        public static void SafeDispose(this Scripting.ScriptManager si)
        {
            if (si != null)
                si.Dispose();
        }
    }
}
