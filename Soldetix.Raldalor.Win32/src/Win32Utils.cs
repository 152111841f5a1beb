/*
 * Split a 32-bit value into 16-bit halves. For example, 0x12345678 gives HIWORD 0x1234 and LOWORD
 * 0x5678.
 */
using System;

namespace Soldetix.Raldalor.Win32
{
	public static class Win32Utils
	{
		public static int HIWORD(int n)
		{
			return (n >> 16) & 0xffff;
		}

		public static int HIWORD(IntPtr n)
		{
			return HIWORD((int)(long)n);
		}

		public static int LOWORD(int n)
		{
			return n & 0xffff;
		}

		public static int LOWORD(IntPtr n)
		{
			return LOWORD((int)(long)n);
		}
	}
}
