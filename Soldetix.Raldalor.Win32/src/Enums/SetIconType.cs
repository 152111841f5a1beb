/*
 * Plain icon-size selector values 0, 1 and 2, not flags.
 */
namespace Soldetix.Raldalor.Win32.Enums
{
    public enum SetIconType : int
    {
        ICON_SMALL = 0,
        ICON_BIG = 1,
        ICON_SMALL2 = 2
    }
}
