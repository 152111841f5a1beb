/*
 * Directive carrying the name of the constraint that made data duplicate. ForConstraint is the
 * only way to build one; it rejects a null or empty name and returns the result typed as the base
 * ExecutionDirective.
 */
namespace Soldetix.Raldalor.Data
{
    public sealed class ExecutionDirectiveDupValue : ExecutionDirective
    {
        /// <summary>
        /// name of the constraint that made the data duplicate
        /// </summary>
        public string ConstraintName
        {
            get;
            private set;
        }

        private ExecutionDirectiveDupValue(string constraintName)
        {
            ConstraintName = constraintName;
        }

        public static ExecutionDirective ForConstraint(string constraintName)
        {
            if (constraintName.IsStringEmpty())
            {
                throw RaldalorAssert.StringParameterIsNull("ExecutionDirectiveDupValue.ForConstraint", "constraintName");
            }

            return new ExecutionDirectiveDupValue(constraintName);
        }
    }
}
