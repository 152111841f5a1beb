namespace Soldetix.Raldalor.Win32.Enums
{
    /// <summary>
    /// Window messages. Callers use both the Win32 names and short names; each name has its
    /// standard value.
    /// </summary>
    public enum WmMessage : int
    {
        WM_CREATE = 0x0001,
        WM_SETICON = 0x0080,
        WM_INITDIALOG = 0x0110,

        Null = 0x0000,
        Destroy = 0x0002,
        Command = 0x0111,
        MouseMove = 0x0200,
        LButtonDown = 0x0201,
        LButtonUp = 0x0202,
        LButtonDblClk = 0x0203,
        RButtonDown = 0x0204,
        RButtonUp = 0x0205,
        RButtonDblClk = 0x0206
    }
}
