using System;

namespace Soldetix.Raldalor.Win32.Enums
{
    /// <summary>
    /// Window styles (GWL_STYLE); values read from a window keep every bit, named or not.
    /// </summary>
    [Flags]
    public enum WsStyles : int
    {
    }
}
