/*
 * Runs a table-driven state machine over a context object. On each step the context is told to
 * prepare, then the first rule registered for the current state whose condition holds is chosen,
 * its optional action runs, and the state moves to that rule's target. Rules live in a
 * RuleContainer keyed by source state and are tested in the order they were added. The loop stops
 * only on reaching AutomatEnd, or when no rule matches, which throws.
 */
using System;
using System.Collections.Generic;
using Soldetix.Raldalor;

namespace Soldetix.Raldalor.Serial
{
    internal sealed class AnalysisAutomat<Context> : AnalysisAutomat
        where Context : IContextBase
    {
        // PROPERTIES
        private RuleContainer     Rules { get; set; }
        private Context           Ctx   { get; set; }

        // CONSTRUCTORS
        internal AnalysisAutomat(RuleContainer rules, Context ctx)
        {
            if (rules == null) throw RaldalorAssert.ParameterIsNull($"{nameof(AnalysisAutomat)}.{nameof(AnalysisAutomat)}", nameof(rules));
            if (ctx   == null) throw RaldalorAssert.ParameterIsNull($"{nameof(AnalysisAutomat)}.{nameof(AnalysisAutomat)}", nameof(ctx));

            Rules = rules;
            Ctx   = ctx;
            // The inherited State starts at AutomatStart; ProcessRules sets it again, so the same
            // automat can be run more than once.
            State = AutomatStart;
        }

        // FUNCTIONS
        internal void ProcessRules()
        {
            State = AutomatStart;

            // A do-while, so one step always runs before the end state is checked.
            do
            {
                // Refreshing the context first lets every condition tested in this step see the
                // same, current data.
                Ctx.PrepareForProcessing();
                Rule rule = Rules.FindRule(State, Ctx);

                if (rule.TransitionAction != null)
                {
                    rule.TransitionAction(Ctx);
                }

                // The state changes only after the action has run, so an action that throws leaves
                // State at the source state.
                State = rule.TargetState;
            }
            while (State != AutomatEnd);
        }




        // INNER CLASSES 
        internal class Rule
        {
            // PROPERTIES
            internal Int32 TargetState { get; private set; }

            /// <summary>
            /// FindRule calls this without a null check, so every rule needs a condition.
            /// </summary>
            internal Func<Context, Boolean> TransitionCondition { get; private set; }

            internal Action<Context> TransitionAction { get; private set; }



            // CONTRUCTORS
            internal Rule(Int32 targetState, Func<Context, Boolean> transitionCondition, Action<Context> transitionAction)
            {
                TargetState           = targetState;
                TransitionCondition   = transitionCondition;
                TransitionAction      = transitionAction;
            }

            internal Rule(Int32 targetState, Func<Context, Boolean> transitionCondition)
                : this(targetState, transitionCondition, null)
            {
            }
        }


        internal class RuleContainer
        {
            // FIELDS
#pragma warning disable S1450 // Private fields only used as local variables in methods should become local variables
            private Dictionary<Int32, List<Rule>> rules;
#pragma warning restore S1450 // Private fields only used as local variables in methods should become local variables


            // CONSTRUCTORS
            internal RuleContainer()
            {
                rules = new Dictionary<Int32, List<Rule>>();
            }


            // FUNCTIONS
            internal void Add(Int32 sourceState, Int32 targetState, Func<Context, Boolean> transitionCondition)
            {
                this.Add(sourceState, targetState, transitionCondition, null);
            }

            internal void Add(Int32 sourceState, Int32 targetState, Func<Context, Boolean> transitionCondition, Action<Context> transitionAction)
            {
                if (!rules.ContainsKey(sourceState))
                {
                    rules[sourceState] = new List<Rule>();
                }

                // Appending keeps insertion order, which is the priority order FindRule tests
                // rules in.
                rules[sourceState].Add(new Rule(targetState, transitionCondition, transitionAction));
            }


            internal Rule FindRule(Int32 state, Context ctx)
            {
                // A state with no rules at all is reported separately from a state whose rules all
                // fail.
                if (!this.rules.ContainsKey(state))
                {
                    throw ExceptionFactory.NxSerial_NoTransitionForState(state);
                }

                foreach (Rule rule in this.rules[state])
                {
                    // First match wins; once one condition holds, later rules for the same state
                    // are never tried.
                    if (rule.TransitionCondition(ctx)) return rule;
                }

                throw ExceptionFactory.NxSerial_NoTransition(state, ctx.GetName());
            }

        }

    }
}
