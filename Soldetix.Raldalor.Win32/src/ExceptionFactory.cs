/*
 * Builds, but does not throw, ApplicationException objects. Each message comes from formatting a
 * resource string with the procedure name and either an error code or a parameter name, and
 * callers throw the returned value.
 */
using System;

namespace Soldetix.Raldalor.Win32
{
	internal static class ExceptionFactory
	{
		internal static Exception Win32_ProcedureCall_Fail(string procedureName, int errorCode)
		{
			return new ApplicationException(
				string.Format(ExceptionFactoryResx.Win32_ProcedureCall_Fail, procedureName, errorCode));
		}

		internal static Exception Win32_NullParameter(string procedureName, string parameterName)
		{
			return new ApplicationException(
				string.Format(ExceptionFactoryResx.Win32_NullParameter, procedureName, parameterName));
		}
	}
}
