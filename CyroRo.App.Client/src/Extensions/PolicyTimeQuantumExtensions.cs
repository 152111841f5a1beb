/*
 * Converts a PolicyTimeQuantum setting into its length in seconds, so callers can work with a
 * number instead of an enum member.
 */
using System;
using CyroRo.App.Settings;
using Soldetix.Raldalor;

namespace CyroRo.App.Extensions
    {
    internal static class PolicyTimeQuantumExtensions
        {
        #region internal methods
        /// <summary>
        /// Maps each quantum to its length in seconds, e.g. Q15m gives 900 and Q1h gives
        /// 3600.
        /// </summary>
        internal static UInt16 ToSeconds(this PolicyTimeQuantum timeQuantum)
            {
            // Each member is mapped explicitly. Every result fits UInt16, whose maximum is 65535,
            // since the largest is 3600.
            switch (timeQuantum)
                {
                case PolicyTimeQuantum.Q1s:
                    return 1;
                case PolicyTimeQuantum.Q5s:
                    return 5;
                case PolicyTimeQuantum.Q10s:
                    return 10;
                case PolicyTimeQuantum.Q15s:
                    return 15;
                case PolicyTimeQuantum.Q20s:
                    return 20;
                case PolicyTimeQuantum.Q30s:
                    return 30;
                case PolicyTimeQuantum.Q1m:
                    return 60;
                case PolicyTimeQuantum.Q2m:
                    return 120;
                case PolicyTimeQuantum.Q5m:
                    return 300;
                case PolicyTimeQuantum.Q6m:
                    return 360;
                case PolicyTimeQuantum.Q10m:
                    return 600;
                case PolicyTimeQuantum.Q15m:
                    return 900;
                case PolicyTimeQuantum.Q20m:
                    return 1200;
                case PolicyTimeQuantum.Q30m:
                    return 1800;
                case PolicyTimeQuantum.Q1h:
                    return 3600;
                // Any enum member without a case here, including a value cast from an out-of-range
                // integer, reaches this branch and throws the exception built by
                // RaldalorAssert.MissingCaseInSwitch, so a new quantum needs a case added above.
                default:
                    throw RaldalorAssert.MissingCaseInSwitch(
                        "PolicyTimeQuantumExtensions.ToSeconds",
                        timeQuantum);
                }
            }
        #endregion
        }
    }
