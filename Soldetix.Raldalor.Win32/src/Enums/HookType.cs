/*
 * Hook kinds for SetWindowsHookEx; WH_CALLWNDPROC sees sent messages.
 */
namespace Soldetix.Raldalor.Win32.Enums
{
    public enum HookType : int
    {
        WH_CALLWNDPROC = 4
    }
}
