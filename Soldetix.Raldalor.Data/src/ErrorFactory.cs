/*
 * Wraps a missing SQL Compact installation in an error value holding the caught exception and a
 * resource message.
 */
using System;

namespace Soldetix.Raldalor.Data
{
    static class ErrorFactory
    {

        internal static IRaldalorErr MsSqlCompactNotInstalled(Exception innerEx)
        {
            return RaldalorErr.Mk(innerEx,
                               ErrorFactoryResx.MsSqlCompactNotInstalled);
        }
    }
}
