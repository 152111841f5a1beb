/*
 * Carries the operations of one ILogicTier.DataChanged notification to its handlers. A null
 * collection is rejected by throwing the exception that RaldalorAssert.ParameterIsNull builds.
 */
using Soldetix.Raldalor;
using Soldetix.Raldalor.Collections;
using System;

namespace CyroRo.Server.ChangeLog
{
    public sealed class DataChangedEventArgs : EventArgs
    {
        public RaldalorReadOnlyCollection<IDataOperation> Operations { get; private set; }

        public DataChangedEventArgs(RaldalorReadOnlyCollection<IDataOperation> operations)
        {
            if (operations == null)
                throw RaldalorAssert.ParameterIsNull("DataChangedEventArgs.DataChangedEventArgs", "operations");

            this.Operations = operations;
        }
    }
}
