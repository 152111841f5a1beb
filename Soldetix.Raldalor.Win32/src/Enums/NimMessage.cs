/*
 * Command codes passed to Shell_NotifyIcon. LibShellEx uses the add, modify and delete codes.
 */
namespace Soldetix.Raldalor.Win32.Enums
{
    public enum NimMessage : int
    {
        NIM_ADD         = 0x00000000,
        NIM_MODIFY      = 0x00000001,
        NIM_DELETE      = 0x00000002,
        NIM_SETFOCUS    = 0x00000003,
        NIM_SETVERSION  = 0x00000004
    }
}
