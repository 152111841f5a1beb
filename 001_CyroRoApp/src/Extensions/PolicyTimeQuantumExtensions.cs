using System;
using CyroRo.App.Settings;
using Soldetix.Raldalor;

namespace CyroRo.App.Extensions
    {
    internal static class PolicyTimeQuantumExtensions
        {
        #region internal methods
        /// <summary>
        /// Maps each quantum to its length in seconds, e.g. SecondsNineHundret gives 900 and
        /// SecondsThreeSixHundret gives 3600.
        /// </summary>
        internal static UInt16 ToSeconds(this PolicyTimeQuantum timeQuantum)
            {
            PolicyTimeQuantum enumVal = timeQuantum;
            switch (enumVal)
                {
                case PolicyTimeQuantum.SecondsOne:
                    return 1;
                case PolicyTimeQuantum.SecondsFive:
                    return 5;
                case PolicyTimeQuantum.SecondsTen:
                    return 10;
                case PolicyTimeQuantum.SecondsFifteen:
                    return 15;
                case PolicyTimeQuantum.SecondsTwenty:
                    return 20;
                case PolicyTimeQuantum.SecondsThirty:
                    return 30;
                case PolicyTimeQuantum.SecondsSixty:
                    return 60;
                case PolicyTimeQuantum.SecondsOneTwenty:
                    return 120;
                // The enum member names spell "Hundret"; they are used here exactly as declared.
                case PolicyTimeQuantum.SecondsThreeHundret:
                    return 300;
                case PolicyTimeQuantum.SecondsThreeSixty:
                    return 360;
                case PolicyTimeQuantum.SecondsSixHundret:
                    return 600;
                case PolicyTimeQuantum.SecondsNineHundret:
                    return 900;
                case PolicyTimeQuantum.SecondsOneTwoHundret:
                    return 1200;
                case PolicyTimeQuantum.SecondsOneEightHundret:
                    return 1800;
                case PolicyTimeQuantum.SecondsThreeSixHundret:
                    return 3600;
                // Every enum member must have a case. A value that is added but not mapped here
                // throws through the missing-case assert instead of returning a default length.
                default:
                    throw RaldalorAssert.MissingCaseInSwitch(
                        "PolicyTimeQuantumExtensions.ToSeconds",
                        timeQuantum);
                }
            }
        #endregion
        }
    }
