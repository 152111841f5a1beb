/*
 * Extended-style messages numbered from LVM_FIRST, so setting the style is 0x1036 and reading it
 * is 0x1037.
 */
namespace Soldetix.Raldalor.Win32.Enums
{
    public enum LvmMessage : int
    {
        LVM_FIRST = 0x1000,
        LVM_SETEXTENDEDLISTVIEWSTYLE = (LVM_FIRST + 54),
        LVM_GETEXTENDEDLISTVIEWSTYLE = (LVM_FIRST + 55)
    }
}
