using System.Runtime.InteropServices;

namespace Soldetix.Raldalor.Win32.Libs
{
	/// <summary>
	/// Raw kernel32 imports; call them through LibKernelEx.
	/// </summary>
	internal static class LibKernel
	{
		[DllImport("kernel32.dll")]
		internal static extern uint GetCurrentThreadId();

		[DllImport("kernel32.dll")]
		internal static extern void SetLastError(uint dwErrCode);
	}
}
