/*
 * Single-bit flags, combined with OR, that mark which NOTIFYICONDATA fields a Shell_NotifyIcon
 * call reads.
 */
using System;

namespace Soldetix.Raldalor.Win32.Enums
{
    [Flags]
    public enum NifFlags : int
    {
        NIF_MESSAGE = 0x00000001,
        NIF_ICON    = 0x00000002,
        NIF_TIP     = 0x00000004,
        NIF_STATE   = 0x00000008,
        NIF_INFO    = 0x00000010,
        NIF_GUID    = 0x00000020
    }
}
