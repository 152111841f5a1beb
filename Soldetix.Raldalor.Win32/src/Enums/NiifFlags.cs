/*
 * The icon kind sits in the low four bits under NIIF_ICON_MASK. For example, 0x12 & mask gives
 * NIIF_WARNING, with NIIF_NOSOUND set above it.
 */
using System;

namespace Soldetix.Raldalor.Win32.Enums
{
    [Flags]
    public enum NiifFlags : int
    {
        NIIF_NONE       = 0x00000000,

        NIIF_INFO       = 0x00000001,
        NIIF_WARNING    = 0x00000002,
        NIIF_ERROR      = 0x00000003,
        NIIF_ICON_MASK  = 0x0000000F,

        NIIF_NOSOUND    = 0x00000010
    }
}
