/*
 * Shared characters and strings used when writing and reading serialized text, such as delimiters,
 * the null literal and the date pattern.
 */
using System;

namespace Soldetix.Raldalor.Serial
{
    internal static class RaldalorSerializationConstants
    {
        internal const Char CharComma = ',';
        internal const Char CharColon = ':';
        internal const Char CharSpace = ' ';
        internal const Char CharLeftBracket = '[';
        internal const Char CharRightBracket = ']';
        internal const Char CharQuote = '\"';
        internal const Char CharMinus = '-';
        internal const Char CharUnderscore = '_';
        internal const String NullObjectStr = "null";
        internal const String OneCharTokens = ":,[]";
        /// <summary>
        /// Fixed 14 digits with no separators, from a four-digit year down to seconds.
        /// </summary>
        internal const String DateFormatter = "yyyyMMddHHmmss";
        internal const String TokenNull = "null";
    }

}
