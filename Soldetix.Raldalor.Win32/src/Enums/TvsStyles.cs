using System;

namespace Soldetix.Raldalor.Win32.Enums
{
    /// <summary>
    /// Tree view control styles; they live in the window style and are changed through it.
    /// </summary>
    [Flags]
    public enum TvsStyles : int
    {
        NoScroll = 0x2000,
        NoHScroll = 0x8000
    }
}
