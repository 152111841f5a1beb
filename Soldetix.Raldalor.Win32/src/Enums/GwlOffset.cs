namespace Soldetix.Raldalor.Win32.Enums
{
    /// <summary>
    /// Offsets for GetWindowLong and SetWindowLong.
    /// </summary>
    public enum GwlOffset : int
    {
    }
}
