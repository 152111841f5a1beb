namespace Soldetix.Raldalor.Win32.Enums
{
    /// <summary>
    /// ShowWindow commands; these are values, not flags.
    /// </summary>
    public enum ShowWindowStyles : int
    {
        SW_HIDE = 0,
        SW_SHOW = 5
    }
}
