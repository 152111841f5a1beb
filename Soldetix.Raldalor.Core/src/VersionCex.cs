/*
 * Formats a Version with only as many components as needed, never fewer than two.
 */
using System;

namespace Soldetix.Raldalor
{
	public static class VersionCex
	{
		public static string ToAutoString(this Version ver)
		{
			if (ver == null)
			{
				return string.Empty;
			}

			if (ver.Revision > 0)
			{
				return ver.ToString(4);
			}

			if (ver.Build > 0)
			{
				return ver.ToString(3);
			}

			return ver.ToString(2);
		}
	}
}
