/*
 * Builds an ApplicationException from a resource message formatted with the procedure name.
 */
using System;

namespace CyroRo.App
{
	internal static class ExceptionFactory
	{
		internal static Exception LogicNotOpen (string procedureName)
		{
			return new ApplicationException (string.Format (ExceptionFactoryResx.LogicNotOpen, procedureName));
		}
	}
}
