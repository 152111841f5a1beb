/*
 * Disposes the object and resets the caller's variable to default. A null reference is skipped, so
 * disposing a cleared variable again does nothing.
 */
using System;

namespace Soldetix.Raldalor
{
	public static class Disposer
	{
		public static void Dispose<TDisposable>(ref TDisposable obj) where TDisposable : System.IDisposable
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = default(TDisposable);
			}
		}
	}
}
