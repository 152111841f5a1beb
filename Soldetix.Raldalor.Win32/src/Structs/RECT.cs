using System.Runtime.InteropServices;

namespace Soldetix.Raldalor.Win32.Structs
{
	/// <summary>
	/// Window rectangle in pixels; right and bottom lie just outside the area.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}
}
