/*
 * Token kinds the tokenizer's rules test; Eof marks the end of input.
 */
namespace Soldetix.Raldalor.Serial
{
    internal enum TokenType
    {
        Eof,
        Number,
        WordSimple,
        WordQuoted,
        Colon,
        Comma,
        LeftBracket,
        RightBracket
    }
}
