/*
 * Adapts a Comparison delegate to IComparer so it can be passed to List sorting and binary search;
 * a null delegate is rejected at construction, so Compare never calls null.
 */
using System;
using System.Collections.Generic;


namespace Soldetix.Raldalor.Collections
{
    public sealed class RaldalorComparer<T> : IComparer<T>
    {
        private Comparison<T> comparison;

        public RaldalorComparer(Comparison<T> comparison)
        {
            if (comparison == null)
            {
                throw RaldalorAssert.ParameterIsNull("RaldalorComparer.RaldalorComparer", "comparison");
            }

            this.comparison = comparison;
        }

        public int Compare(T op1, T op2)
        {
            return comparison(op1, op2);
        }
    }
}
