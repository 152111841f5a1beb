using System;

namespace Soldetix.Raldalor.Win32.Enums
{
    /// <summary>
    /// TrackPopupMenuEx flags.
    /// </summary>
    [Flags]
    public enum TpmFlags : int
    {
        Vertical = 0x0040
    }
}
