namespace CyroRo.App.Settings
{
    using System;
    using Soldetix.Raldalor;
    using Soldetix.Raldalor.Framework.Forms;
    using Soldetix.Raldalor.Types;

    /// <summary>
    /// Task tree persistor, caches keys as integers.
    /// </summary>
    public sealed class TaskTreeViewStatus : TreeViewStatus<RaldalorInt>
    {
        #region "Methods"
        /// <summary>
        /// Constructor
        /// </summary>
        public TaskTreeViewStatus()
            : base(
                new EncodeProc(EncodeKey),
                new DecodeProc(DecodeKey))
        {
        }

        /// <summary>
        /// Stands for a null key in the stored text, so null keys survive a save and load round
        /// trip.
        /// </summary>
        private const string NullValueEncoder = "#";

        /// <summary>
        /// Encoding function.
        /// </summary>
        /// <param name="key">Key value</param>
        /// <returns>Key encoded as string</returns>
        private static string EncodeKey(RaldalorInt key)
        {
            if (!key.IsNotNull) {
                return NullValueEncoder;
            }
            return key.ValueNative.ToString();
        }

        /// <summary>
        /// Decoding function.
        /// </summary>
        /// <param name="encodedKey">Key encoded as string</param>
        /// <param name="success">Indication if decoding was successful</param>
        /// <returns>Key value</returns>
        private static RaldalorInt DecodeKey(string encodedKey, out bool success)
        {
            // Whitespace around a stored key is ignored before decoding.
            if (encodedKey != null) {
                encodedKey = encodedKey.Trim();
            }

            // Empty text is a failed decode, unlike the null marker which decodes successfully to
            // null.
            if (StringCex.IsStringEmpty(encodedKey)) {
                success = false;
                return RaldalorInt.Null;
            }

            if (encodedKey == NullValueEncoder) {
                success = true;
                return RaldalorInt.Null;
            }

            int rdValue;
            if (int.TryParse(encodedKey, out rdValue)) {
                // Only positive integers are accepted; zero, negatives and overflowing numbers
                // fail.
                if (rdValue > 0) {
                    success = true;
                    return (RaldalorInt)rdValue;
                }
            }

            success = false;
            return RaldalorInt.Null;
        }
        #endregion
    }
}
