namespace CyroRo.App
{
    /// <summary>
    /// Constant values
    /// </summary>
    public static class CoreConstants
    {
        /// <summary>
        /// Item separator for data manipulation, semicolon
        /// </summary>
        public const char DataSeparatorSemicolon = ';';

        /// <summary>
        /// Item separator for data manipulation, comma
        /// </summary>
        public const char DataSeparatorComma = ',';
        
        /// <summary>
        /// Application name. For serialization use only. Use proper resx if displaying on UI.
        /// </summary>
        public const string ProductName = "CyroRo Express";
        
        /// <summary>
        /// Company name. For serialization use only. Use proper resx if displaying on UI.
        /// </summary>
        public const string CompanyName = "Northwind Labs";
        
        /// <summary>
        /// Application name build mask, example: 'CyroRo 1.5.0 Beta'. {0} is replaced with current version digits.
        /// </summary>
        public const string AppNameBuilder = "CyroRo {0} Beta";
    }
}
