/*
 * An immutable token made of a kind and optional text; only an unquoted word null is a null token,
 * while words, quoted words and numbers count as property values.
 */
using System;

namespace Soldetix.Raldalor.Serial
{
    internal class Token
    {
        internal TokenType Type { get; private set; }
        internal string Value { get; private set; }

        internal bool IsNullToken { get { return (Type == TokenType.WordSimple && Value == "null"); } }
        internal bool IsPropertyValue { get { return (Type == TokenType.WordSimple || Type == TokenType.WordQuoted || Type == TokenType.Number); } }

        internal Token(TokenType tokenType, string tokenValue)
        {
            Type = tokenType;
            Value = tokenValue;
        }

        /// <summary>
        /// Used for punctuation and end tokens, whose Value stays null.
        /// </summary>
        internal Token(TokenType tokenType)
            : this(tokenType, null)
        {}
    }
}
