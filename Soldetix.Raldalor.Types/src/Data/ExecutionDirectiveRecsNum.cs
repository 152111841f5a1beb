/*
 * Directive holding an expected record count. The constructor is private, so the shared One
 * instance, which expects a single record, is the only value.
 */
namespace Soldetix.Raldalor.Data
{
    public sealed class ExecutionDirectiveRecsNum : ExecutionDirective
    {
        public static readonly ExecutionDirectiveRecsNum One = new ExecutionDirectiveRecsNum(1);

        public int ExpectedNumberOfRecords
        {
            get;
            private set;
        }

        private ExecutionDirectiveRecsNum(int expectedNumberOfRecords)
        {
            ExpectedNumberOfRecords = expectedNumberOfRecords;
        }
    }
}
