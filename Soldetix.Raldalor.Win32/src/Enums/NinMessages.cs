/*
 * Balloon notification codes, consecutive from 0x0402 through 0x0405.
 */
namespace Soldetix.Raldalor.Win32.Enums
{
    public enum NinMessages : int
    {
        NIN_BALLOONSHOW = 0x0402,
        NIN_BALLOONHIDE = 0x0403,
        NIN_BALLOONTIMEOUT = 0x0404,
        NIN_BALLOONUSERCLICK = 0x0405

    }
}
