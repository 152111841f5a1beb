namespace Soldetix.Raldalor.Win32.Enums
{
    /// <summary>
    /// Offsets for GetWindowLong and SetWindowLong.
    /// </summary>
    public enum GwlOffset : int
    {
        GWL_STYLE = -16,
        GWL_EXSTYLE = -20
    }
}
