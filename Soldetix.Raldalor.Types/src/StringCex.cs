/*
 * Extension helpers for null-or-empty tests, for truncating with an ellipsis and for quoting with
 * a doubled escape character.
 */
using System;

namespace Soldetix.Raldalor
{
    public static class StringCex
    {
        public static bool IsStringEmpty(this string str)
        {
            return str == null || str == string.Empty;
        }

        public static bool IsStringRegular(this string str)
        {
            return str != null && str.Length > 0;
        }

        /// <summary>
        /// Keeps the result at maxChars characters including the three dots; for example, a
        /// 12-character text with maxChars 8 becomes its first 5 characters plus "...".
        /// </summary>
        public static string ShortenEllipsis(this string text, int maxChars)
        {
            if (text != null && text.Length > maxChars)
            {
                return text.Substring(0, maxChars - 3) + "...";
            }
            else
            {
                return text;
            }
        }

        /// <summary>
        /// Doubles each escape character and then wraps the result in it; for example, it's with '
        /// becomes 'it''s'.
        /// </summary>
        public static string EscapeString(this string str, char escapeChar)
        {
            if (str.IndexOf(escapeChar) != -1)
            {
                str = str.Replace(new string(escapeChar, 1), new string(escapeChar, 2));
            }

            return escapeChar + str + escapeChar;
        }
    }
}
