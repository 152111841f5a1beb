/*
 * Parses a serialized property list into a caller-supplied dictionary by driving the shared state
 * machine with one token per step. The static rule table accepts a quoted name and a colon,
 * followed by either a single value or a bracketed, comma-separated list, with further properties
 * after commas. An input that is only a null token, or empty, yields no properties. Before each
 * rule lookup, Context pulls the next token, collects the values for the current name, and stores
 * them when a comma or end of input follows. For example, the tokens quoted a, colon, [, value,
 * comma, value, ], Eof pass through Start, 1, 2, 10, 11, 12, 11, 80, End and store a with two
 * values.
 */
using System;
using System.Collections.Generic;
using Soldetix.Raldalor;

namespace Soldetix.Raldalor.Serial
{
    internal sealed class Tokenizer
    {
        // STATIC INIT
        static Tokenizer()
        {
            // Built once and shared by every ExtractProperties call; each call only reads it.
            rules = new AnalysisAutomat<Context>.RuleContainer();

            rules.Add(1, 2, (Context context) =>
            {
                return context.Token.Type == TokenType.Colon;
            });

            rules.Add(2, 10, (Context context) =>
            {
                return context.Token.Type == TokenType.LeftBracket;
            });

            // State 10 is just after [: a value starts the list, while ] (tested later) gives an
            // empty list.
            rules.Add(10, 11, (Context context) =>
            {
                return context.Token.IsPropertyValue;
            }, (Context context) =>
            {
                context.AddPropertyValue(context.Token);
            });

            rules.Add(11, 12, (Context context) =>
            {
                return context.Token.Type == TokenType.Comma;
            });

            rules.Add(12, 11, (Context context) => 
            {
                return context.Token.IsPropertyValue;
            },
            (Context context) => 
            {
                context.AddPropertyValue(context.Token);
            });

            rules.Add(11, 80, (Context context) =>
            {
                return context.Token.Type == TokenType.RightBracket;
            });

            rules.Add(10, 80, (Context context) =>
            {
                return context.Token.Type == TokenType.RightBracket;
            });


            // Tested after the left-bracket rule, so a bare value after the colon becomes a
            // one-element list.
            rules.Add(2, 80, (Context context) =>
            {
                return context.Token.IsPropertyValue;
            },
            (Context context) =>
            {
                context.AddPropertyValue(context.Token);
            });

            // Finalizing on the comma or on Eof stores the collected values. A comma must then be
            // followed by another quoted name, so a trailing comma fails in state 70.
            rules.Add(80, 70, (Context context) =>
            {
                return context.Token.Type == TokenType.Comma;
            },
            (Context context) => 
            {
                context.FinalizeProperty();
            });

            rules.Add(80, AnalysisAutomat.AutomatEnd, (Context context) =>
            {
                return context.Token.Type == TokenType.Eof;
            },
            (Context context) =>
            {
                context.FinalizeProperty();
            });


            // Quoted names are tested before the null rule, so a quoted token at the start always
            // begins a property.
            rules.Add(AnalysisAutomat.AutomatStart, 1, (Context context) =>
            {
                return context.Token.Type == TokenType.WordQuoted;
            },
            (Context context) =>
            {
                context.StartProperty(context.Token.Value);
            });


            // A lone null token followed by end of input adds nothing to the dictionary.
            rules.Add(AnalysisAutomat.AutomatStart, 90, (Context context) =>
            {
                return context.Token.IsNullToken;
            });

            rules.Add(AnalysisAutomat.AutomatStart, AnalysisAutomat.AutomatEnd, (Context context) =>
            {
                return context.Token.Type == TokenType.Eof;
            });

            rules.Add(90, AnalysisAutomat.AutomatEnd, (Context context) =>
            {
                return context.Token.Type == TokenType.Eof;
            });

            rules.Add(70, 1, (Context context) =>
            {
                return context.Token.Type == TokenType.WordQuoted;
            },
            (Context context) =>
            {
                context.StartProperty(context.Token.Value);
            });
        }

        // FUNCTIONS
        internal static void ExtractProperties(PropertyDictionary propertyDictionary, String serializationString)
        {
            // Entries are added as each property finishes, so if a later token fails, the
            // dictionary keeps the properties already read.
            TokenProvider provider = new TokenProvider(serializationString);

            Context ctx = new Context(propertyDictionary, provider);

            AnalysisAutomat<Context> automat = new AnalysisAutomat<Context>(rules, ctx);
            automat.ProcessRules();
        }

        // INNER CLASSES
        internal class PropertyString
        {
            // PROPERTIES
            internal String Value { get; private set; }
            /// <summary>
            /// True when the value came from a quoted word, so callers can tell quoted text from
            /// bare tokens.
            /// </summary>
            internal Boolean Quoted { get; private set; }

            // CONSTRUCTORS
            internal PropertyString(String value, Boolean quoted)
            {
                Value = value;
                Quoted = quoted;
            }
        }


        internal class PropertyDictionary : Dictionary<String, PropertyString[]>
        {
        }



        private class Context : IContextBase
        {
            // PROPERTIES
            private PropertyDictionary PropertyDictionary { get; set; }
            private TokenProvider TokenProvider { get; set; }
            private String PropertyName { get; set; }
            private List<PropertyString> PropertyValues { get; set; }

            internal Token Token { get; private set; }


            // CONSTRUCTORS
            internal Context(PropertyDictionary propertyDictionary, TokenProvider tokenProvider)
            {
                if (propertyDictionary == null) throw RaldalorAssert.ParameterIsNull($"{nameof(Tokenizer)}.{nameof(Context)}.{nameof(Context)}", nameof(propertyDictionary));
                if (tokenProvider == null) throw RaldalorAssert.ParameterIsNull($"{nameof(Tokenizer)}.{nameof(Context)}.{nameof(Context)}", nameof(tokenProvider));

                this.PropertyDictionary = propertyDictionary;
                this.TokenProvider = tokenProvider;

                PropertyValues = new List<PropertyString>();
            }


            // FUNCTIONS
            internal void StartProperty(String propertyName)
            {
                this.PropertyName = propertyName;
                // Clearing does not affect earlier properties, because FinalizeProperty stored a
                // copy made by ToArray.
                PropertyValues.Clear();
            }

            internal void AddPropertyValue(Token token)
            {
                // The rules check IsPropertyValue before calling this, so the guard only rejects
                // direct calls with other tokens.
                if (!token.IsPropertyValue) throw RaldalorAssert.InvalidParameter($"{nameof(Tokenizer)}.{nameof(Context)}.{nameof(AddPropertyValue)}", nameof(token), "not a property value");

                PropertyValues.Add(new PropertyString(token.Value, token.Type == TokenType.WordQuoted));
            }

            internal void FinalizeProperty()
            {
                // Dictionary.Add throws on a name already present, so a repeated property name
                // aborts the parse.
                this.PropertyDictionary.Add(PropertyName, PropertyValues.ToArray());
            }


            String IContextBase.GetName()
            {
                // Names the current token's type for the no-transition error message.
                if (this.Token == null) return "<no token>";

                return this.Token.Type.ToString();
            }

            void IContextBase.PrepareForProcessing()
            {
                // Each step consumes exactly one token, so every transition corresponds to one
                // token.
                this.Token = this.TokenProvider.GetNextToken();
                if (this.Token == null) throw ExceptionFactory.NxSerial_NoTokenProvided();
            }
        }



        // STATIC FIELDS
        private static AnalysisAutomat<Context>.RuleContainer rules;
    }
}
