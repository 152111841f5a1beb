namespace Soldetix.Raldalor.Win32.Enums
{
    /// <summary>
    /// Shared system icons for LoadIcon with a zero instance.
    /// </summary>
    public enum IdiIcon : int
    {
        Question = 32514
    }
}
