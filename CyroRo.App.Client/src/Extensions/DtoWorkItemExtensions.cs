/*
 * Computes how long a work item lasted, either in full or clipped to a date window, and can round
 * that length to the time quantum configured in CoreCtx.Settings. Each DurationQuant overload gets
 * the duration from the matching Duration overload. It then passes the seconds to
 * CalcDurationQuant together with the quantum formula and quantum length, which are read from
 * settings on every call.
 */
#region Using directives

using System;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using CyroRo.Server;
using CyroRo.App.Settings;

#endregion

namespace CyroRo.App.Extensions
{
	public static class DtoWorkItemExtensions
	{
		public static TimeSpan DurationQuant(this DtoWorkItem workItem)
		{
			if (workItem == null)
			{
				throw RaldalorAssert.ParameterIsNull("DtoWorkItemExtensions.DurationQuant", "workItem");
			}
			return CalcDurationQuant(Duration(workItem).TotalSeconds, CoreCtx.Settings.PolicyQuantumFormula, CoreCtx.Settings.PolicyTimeQuantum.ToSeconds());
		}

		public static TimeSpan DurationQuant(this DtoWorkItem workItem, RaldalorDate dateFromAligned, RaldalorDate dateToAligned)
		{
			if (workItem == null)
			{
				throw RaldalorAssert.ParameterIsNull("DtoWorkItemExtensions.DurationQuant", "workItem");
			}
			return CalcDurationQuant(Duration(workItem, dateFromAligned, dateToAligned).TotalSeconds, CoreCtx.Settings.PolicyQuantumFormula, CoreCtx.Settings.PolicyTimeQuantum.ToSeconds());
		}

		public static TimeSpan Duration(this DtoWorkItem workItem)
		{
			if (workItem == null)
			{
				throw RaldalorAssert.ParameterIsNull("DtoWorkItemExtensions.DurationQuant", "workItem");
			}
			return workItem.Finished.ValueNative - workItem.Started.ValueNative;
		}

		public static TimeSpan Duration(this DtoWorkItem workItem, RaldalorDate dateFromAligned, RaldalorDate dateToAligned)
		{
			if (workItem == null)
			{
				throw RaldalorAssert.ParameterIsNull("DtoWorkItemExtensions.Duration", "workItem");
			}
			if (workItem.Started.IsNull)
			{
				throw RaldalorAssert.RaldalorParameterIsNull("DtoWorkItemExtensions.Duration", "workItem.Started");
			}
			if (workItem.Finished.IsNull)
			{
				throw RaldalorAssert.RaldalorParameterIsNull("DtoWorkItemExtensions.Duration", "workItem.Finished");
			}
			// Clips the item to the window. For an item from 08:00 to 12:00 and a window from
			// 10:00 to 14:00, Min gives 12:00, Max gives 10:00 and the result is 2 hours.
			return RaldalorDate.Min(workItem.Finished, dateToAligned) - RaldalorDate.Max(workItem.Started, dateFromAligned);
		}

		/// <summary>
		/// With a 900 s quantum and 1000 s: Floor gives 900, Round gives 900, Ceil gives 1800. Any
		/// other formula returns the seconds as they are.
		/// </summary>
		private static TimeSpan CalcDurationQuant(double seconds, PolicyQuantumFormula quantumFormula, ushort quantumSecs)
		{
			switch (quantumFormula)
			{
				case PolicyQuantumFormula.Floor:
					seconds = quantumSecs * Math.Floor(seconds / quantumSecs);
					break;
				case PolicyQuantumFormula.Round:
					// Math.Round rounds halves to even by default. With a 900 s quantum, 1350 s
					// (1.5 quanta) becomes 1800 s, and 2250 s (2.5 quanta) also becomes 1800 s.
					seconds = quantumSecs * Math.Round(seconds / quantumSecs);
					break;
				case PolicyQuantumFormula.Ceil:
					seconds = quantumSecs * Math.Ceiling(seconds / quantumSecs);
					break;
			}
			return TimeSpan.FromSeconds(seconds);
		}
	}
}
