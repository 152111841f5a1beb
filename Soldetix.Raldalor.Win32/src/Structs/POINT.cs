/*
 * Screen point filled by GetCursorPos, laid out as the Win32 POINT.
 */
using System.Runtime.InteropServices;

namespace Soldetix.Raldalor.Win32.Structs
{
	[StructLayout(LayoutKind.Sequential)]
	public struct POINT
	{
		public int x;
		public int y;
	}
}
