/*
 * Public pass-throughs to LibKernel's thread-id and last-error calls, with no checks added.
 */
namespace Soldetix.Raldalor.Win32.Libs
{
	public static class LibKernelEx
	{
		public static uint GetCurrentThreadId()
		{
			return LibKernel.GetCurrentThreadId();
		}

		public static void SetLastError(uint dwErrCode)
		{
			LibKernel.SetLastError(dwErrCode);
		}
	}
}
