/*
 * Shared state-machine base that holds the start and end state numbers and the current state.
 */
namespace Soldetix.Raldalor.Serial
{
    internal abstract class AnalysisAutomat
    {
        internal const int AutomatStart = 0;
        internal const int AutomatEnd = 100;

        protected internal int State { get; protected set; }
    }
}
