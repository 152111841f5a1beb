/*
 * OEM icon identifiers that LoadIcon(OemIcon) turns into resource-id pointers.
 */
namespace Soldetix.Raldalor.Win32.Enums
{
    public enum OemIcon : int
    {
        OIC_SAMPLE      = 32512,
        OIC_HAND        = 32513,
        OIC_QUES        = 32514,
        OIC_BANG        = 32515,
        OIC_NOTE        = 32516,
        OIC_WINLOGO     = 32517,
        /// <summary>
        /// The last three members are aliases that repeat earlier values.
        /// </summary>
        OIC_WARNING     = OIC_BANG,
        OIC_ERROR       = OIC_HAND,
        OIC_INFORMATION = OIC_NOTE
    }
}
