/*
 * Bundles a short-job policy and its threshold with two work item slots, for ILogicTier's
 * StopPresentJob and StartJob.
 */
using Soldetix.Raldalor.Types;
using System;

namespace CyroRo.Server
{
    //////////////////////////////////////////////////////////////////////////
    public enum PolicyShortJob : int { RegisterAll, AskBeforeAbandon, SilentAbandon };

    //////////////////////////////////////////////////////////////////////////

    public sealed class RxWorkItem
    {
        public PolicyShortJob inPolicyShortJob;

        /// <summary>
        /// Being a UInt16, the threshold is limited to the range 0 through 65535.
        /// </summary>
        public UInt16 inShortJobThreshold;

        public DtoWorkItem outAddedWorkItem;

        public DtoWorkItem outShortWorkItem;
    }
}
