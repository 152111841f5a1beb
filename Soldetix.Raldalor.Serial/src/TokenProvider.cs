/*
 * Splits serialization text into tokens with a table-driven state machine. A static rule table
 * maps a state and a character test to the next state and to an action on a per-instance Context.
 * Each GetNextToken call runs the automat over that Context, and a token comes out when a rule
 * reaches the end state. The character that ended a word is left unread for the next call. States
 * 1 and 2 read an optionally negative integer, state 10 a bare word, and states 20 and 21 a quoted
 * word in which a doubled quote stands for one quote.
 */
using System;
using System.Linq;
using System.Text;

namespace Soldetix.Raldalor.Serial
{
    internal sealed class TokenProvider
    {
        internal class Context : IContextBase
        {
            // Initialized by constructor
            private string str;
            private int length;

            private int position;
            private StringBuilder word;

            internal Token token;

            internal Context(string str)
            {
                // A null input is read as empty, so the first token is Eof.
                this.str = str ?? string.Empty;
                this.length = this.str.Length;
                this.position = 0;
            }

            /// <summary>
            /// IsIn guards every character test, because Chr indexes the string directly and would
            /// throw past the end.
            /// </summary>
            private bool IsIn { get { return position < length; } }
            private char Chr { get { return str[position]; } }

            #region Rules
            // Rules to check for syntactic elements
            internal bool IsEof { get { return position >= length; } }
            /// <summary>
            /// This character list must match the cases in MakeOneCharTokenAndAdvance; a character
            /// listed here but not handled there reaches the default branch and throws.
            /// </summary>
            internal bool IsOneCharToken { get { return IsIn && ":,[]".IndexOf(Chr) != -1; } }
            internal bool IsDigit { get { return IsIn && Char.IsDigit(Chr); } }
            internal bool IsMinusSign { get { return IsIn && Chr == '-'; } }
            internal bool IsLetter { get { return IsIn && Char.IsLetter(Chr); } }
            internal bool IsQuote { get { return IsIn && Chr == '"'; } }
            /// <summary>
            /// IsEof is tested first so that Chr is never read past the end; a word ends at the end
            /// of the text, at one of : , [ ] or at whitespace.
            /// </summary>
            internal bool IsAfterWordChar { get { return (IsEof || IsOneCharToken || Char.IsWhiteSpace(Chr)); } }
            internal bool IsInWordChar { get { return IsIn && (Char.IsLetterOrDigit(Chr) || Chr == '_'); } }
            /// <summary>
            /// Only the plain space is accepted inside quotes, so tabs or punctuation such as . or
            /// - have no rule in state 20.
            /// </summary>
            internal bool IsInWordCharOrSpace { get { return IsInWordChar || (IsIn && Chr == ' '); } }
            #endregion

            #region Actions
            // Actions for modifiing the lexer state
            internal void MakeOneCharTokenAndAdvance()
            {
                switch (Chr) {
                    case '[':
                        token = new Token(TokenType.LeftBracket);
                        break;
                    case ']':
                        token = new Token(TokenType.RightBracket);
                        break;
                    case ':':
                        token = new Token(TokenType.Colon);
                        break;
                    case ',':
                        token = new Token(TokenType.Comma);
                        break;
                    default:
                        throw RaldalorAssert.MissingCaseInSwitch("TokenProvider.Context.MakeOneCharTokenAndAdvance", ((int)Chr).ToString());
                }
                ConsumeChar();
            }

            internal void ConsumeChar()
            {
                position++;
            }

            /// <summary>
            /// Passing false drops the opening quote, while a first letter, digit or minus sign is
            /// kept.
            /// </summary>
            internal void StartNewWord(bool appendChar)
            {
                word = new StringBuilder();
                if (appendChar) {
                    word.Append(Chr);
                }
                ConsumeChar();
            }

            internal void AddToWord()
            {
                if (word == null) {
                    word = new StringBuilder();
                }
                word.Append(Chr);
                ConsumeChar();
            }

            internal void MakeTokenFromWord(TokenType tokenType)
            {
                token = new Token(tokenType, word != null ? word.ToString() : string.Empty);
                // Clearing word lets PrepareForProcessing skip whitespace again on the next call.
                word = null;
            }
            #endregion

            #region IContextBase Members
            /// <summary>
            /// Runs before each step; whitespace is skipped only while no word is open, so it
            /// separates tokens and stays inside quoted values.
            /// </summary>
            void IContextBase.PrepareForProcessing()
            {
                token = null;

                // Consume all whitespaces before next significant character
                while (word == null && position < length && Char.IsWhiteSpace(str[position])) {
                    position++;
                }
            }

            string IContextBase.GetName()
            {
                if (!IsEof) {
                    // The current character is reported as its numeric code, such as 65 for A, or
                    // as <eof> at the end.
                    return ((int)str[position]).ToString();
                }
                return "<eof>";
            }
            #endregion
        }

        private static AnalysisAutomat<Context>.RuleContainer rules;
        static TokenProvider()
        {
            rules = new AnalysisAutomat<Context>.RuleContainer();
            #region Initialize rules
            // Eof does not advance, so once the text is used up every further call yields another
            // Eof token.
            rules.Add(AnalysisAutomat.AutomatStart, AnalysisAutomat.AutomatEnd,
                delegate(Context context) { return context.IsEof; },
                delegate(Context context) { context.token = new Token(TokenType.Eof); }
            );
            rules.Add(AnalysisAutomat.AutomatStart, AnalysisAutomat.AutomatEnd,
                delegate(Context context) { return context.IsOneCharToken; },
                delegate(Context context) { context.MakeOneCharTokenAndAdvance(); }
            );
            // A minus sign must be followed by a digit: state 1 has no other rule, so "-x" or a
            // trailing "-" matches nothing.
            rules.Add(AnalysisAutomat.AutomatStart, 1,
                delegate(Context context) { return context.IsMinusSign; },
                delegate(Context context) { context.StartNewWord(true); }
            );
            rules.Add(AnalysisAutomat.AutomatStart, 2,
                delegate(Context context) { return context.IsDigit; },
                delegate(Context context) { context.StartNewWord(true); }
            );
            rules.Add(AnalysisAutomat.AutomatStart, 10,
                delegate(Context context) { return context.IsLetter; },
                delegate(Context context) { context.StartNewWord(true); }
            );
            rules.Add(AnalysisAutomat.AutomatStart, 20,
                delegate(Context context) { return context.IsQuote; },
                delegate(Context context) { context.StartNewWord(false); }
            );
            rules.Add(1, 2,
                delegate(Context context) { return context.IsDigit; },
                delegate(Context context) { context.AddToWord(); }
            );
            rules.Add(2, 2,
                delegate(Context context) { return context.IsDigit; },
                delegate(Context context) { context.AddToWord(); }
            );
            // Trace of -12, : the minus goes to state 1, 1 moves to state 2, 2 stays in state 2,
            // and the comma ends a Number token "-12". The comma is left for the next call, which
            // returns Comma. Numbers have no rule for a decimal point or an exponent.
            rules.Add(2, AnalysisAutomat.AutomatEnd,
                delegate(Context context) { return context.IsAfterWordChar; },
                delegate(Context context) { context.MakeTokenFromWord(TokenType.Number); }
            );
            rules.Add(10, 10,
                delegate(Context context) { return context.IsInWordChar; },
                delegate(Context context) { context.AddToWord(); }
            );
            rules.Add(10, AnalysisAutomat.AutomatEnd,
                delegate(Context context) { return context.IsAfterWordChar; },
                delegate(Context context) { context.MakeTokenFromWord(TokenType.WordSimple); }
            );
            rules.Add(20, 20,
                delegate(Context context) { return context.IsInWordCharOrSpace; },
                delegate(Context context) { context.AddToWord(); }
            );
            // Trace of "a""b": the opening quote starts an empty word and a is added. The next
            // quote moves to state 21, and the following quote returns to state 20 and adds one
            // quote. Then b is added, the closing quote moves to state 21, and the end of text
            // yields WordQuoted a"b. An empty "" yields an empty value.
            rules.Add(20, 21, 
                delegate(Context context) { return context.IsQuote; },
                delegate(Context context) { context.ConsumeChar(); }
            );
            rules.Add(21, 20,
                delegate(Context context) { return context.IsQuote; },
                delegate(Context context) { context.AddToWord(); }
            );
            // In state 21 anything other than another quote or a word end has no rule, so text
            // such as "ab"c does not form a token.
            rules.Add(21, AnalysisAutomat.AutomatEnd,
                delegate(Context context) { return context.IsAfterWordChar; },
                delegate(Context context) { context.MakeTokenFromWord(TokenType.WordQuoted); }
            );
            #endregion
        }

        private Context ctx;
        private AnalysisAutomat<Context> automat;

        internal TokenProvider(string serializationString)
        {
            ctx = new Context(serializationString);
            automat = new AnalysisAutomat<Context>(rules, ctx);
        }

        /// <summary>
        /// Returns the token from the last run; each instance keeps its own position, while all
        /// instances share the rule table.
        /// </summary>
        internal Token GetNextToken()
        {
            automat.ProcessRules();
            return ctx.token;
        }
    }
}
