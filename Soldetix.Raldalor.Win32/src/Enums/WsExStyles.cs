using System;

namespace Soldetix.Raldalor.Win32.Enums
{
    /// <summary>
    /// Extended window styles (GWL_EXSTYLE).
    /// </summary>
    [Flags]
    public enum WsExStyles : int
    {
        AppWindow = 0x00040000
    }
}
