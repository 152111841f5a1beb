/*
 * Independent single-bit state flags for a notification icon, combinable with OR.
 */
using System;

namespace Soldetix.Raldalor.Win32.Enums
{
    [Flags]
    public enum NisFlags : int
    {
        NIS_HIDDEN      = 0x00000001,
        NIS_SHAREDICON  = 0x00000002
    }
}
