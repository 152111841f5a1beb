/*
 * Formats a string in three steps. An optional PreProcess rewrites the format string,
 * String.Format then fills in the parameters, and an optional PostProcess rewrites the result.
 * Both hooks receive the same parameters.
 */
using System;

namespace Soldetix.Raldalor
{
	public sealed class StringFormatter
	{
		public IStringFormatter PreProcess	{ get; set; }
		public IStringFormatter PostProcess	{ get; set; }


		public string Format(string formatter, params object[] parameters)
		{
			// 1. Pre-Process
			if (PreProcess != null) formatter = PreProcess.Format(formatter, parameters);

			// 2. Environment depending string.Format
			var formatted = String.Format(formatter, parameters);

			// 3. Post-Process
			return (PostProcess != null) ? PostProcess.Format(formatted, parameters) : formatted;
		}
	}
}
