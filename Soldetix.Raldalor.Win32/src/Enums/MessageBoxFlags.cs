/*
 * Bit values for a message box type, built by OR-ing one choice from each group: buttons, icon,
 * default button, modality and extra options. Values inside a group are not single bits, so
 * combining two choices from the same group gives a different member. The enum is long-based, but
 * LibUserEx.MessageBox takes an int, so callers cast.
 */
using System;

namespace Soldetix.Raldalor.Win32.Enums
{
    [Flags]
    public enum MessageBoxFlags : long
    {
        /// <summary>
        /// Button sets fill the low four bits. For example, MB_OKCANCEL | MB_ABORTRETRYIGNORE gives
        /// 3, which is MB_YESNOCANCEL.
        /// </summary>
        MB_OK                   = 0x00000000L,
        MB_OKCANCEL             = 0x00000001L,
        MB_ABORTRETRYIGNORE     = 0x00000002L,
        MB_YESNOCANCEL          = 0x00000003L,
        MB_YESNO                = 0x00000004L,
        MB_RETRYCANCEL          = 0x00000005L,
        MB_CANCELTRYCONTINUE    = 0x00000006L,

        /// <summary>
        /// Icon names that share a value are aliases, so formatting the enum can show only one of
        /// their names.
        /// </summary>
        MB_ICONHAND         = 0x00000010L,
        MB_ICONERROR        = 0x00000010L,
        MB_ICONSTOP         = 0x00000010L,
        MB_ICONQUESTION     = 0x00000020L,
        MB_ICONWARNING      = 0x00000030L,
        MB_ICONEXCLAMATION  = 0x00000030L,
        MB_ICONASTERISK     = 0x00000040L,
        MB_ICONINFORMATION  = 0x00000040L,
        MB_USERICON         = 0x00000080L,

        /// <summary>
        /// MB_DEFBUTTON1 and MB_APPLMODAL are 0 like MB_OK, so they are the defaults when nothing
        /// is set, and HasFlag with any of them is always true.
        /// </summary>
        MB_DEFBUTTON1   = 0x00000000L,
        MB_DEFBUTTON2   = 0x00000100L,
        MB_DEFBUTTON3   = 0x00000200L,
        MB_DEFBUTTON4   = 0x00000300L,

        MB_APPLMODAL        = 0x00000000L,
        MB_SYSTEMMODAL      = 0x00001000L,
        MB_TASKMODAL        = 0x00002000L,
        MB_HELP             = 0x00004000L,

        MB_NOFOCUS                  = 0x00008000L,
        MB_SETFOREGROUND            = 0x00010000L,
        MB_DEFAULT_DESKTOP_ONLY     = 0x00020000L,

        MB_TOPMOST              = 0x00040000L,
        MB_RIGHT                = 0x00080000L,
        MB_RTLREADING           = 0x00100000L
    }
}
