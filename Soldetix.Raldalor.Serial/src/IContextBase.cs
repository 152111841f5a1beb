/*
 * Context contract for the automat: refreshed before every rule lookup, and named in transition
 * errors.
 */
using System;

namespace Soldetix.Raldalor.Serial
{
    internal interface IContextBase
    {
        String GetName();
        void PrepareForProcessing();
    }
}
