namespace Soldetix.Raldalor.Win32.Enums
{
    /// <summary>
    /// Relations for GetWindow; these are values, not flags.
    /// </summary>
    public enum GetWindowType : uint
    {
        GW_OWNER = 4
    }
}
