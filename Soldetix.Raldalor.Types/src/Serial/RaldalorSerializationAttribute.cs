/*
 * Marks a field or property with a serialization name that must be non-empty and consist only of
 * letters.
 */
using System;

namespace Soldetix.Raldalor.Serial
{
    /// <summary>
    /// Serialization specific attribute that can be applied to an entity's property or public field.
    /// Affects the String &lt;-&gt; Entity transformation
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class RaldalorSerializationAttribute : Attribute
    {
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// A null or empty name fails with the RaldalorAssert exception. A non-empty name with
        /// other characters, such as "Order2" or "first_name", fails with ArgumentException from
        /// ExceptionFactory.
        /// </summary>
        public RaldalorSerializationAttribute(string name)
        {
            if (name.IsStringEmpty())
            {
                throw RaldalorAssert.StringParameterIsNull("RaldalorSerializationAttribute.RaldalorSerializationAttribute", "name");
            }

            if (!IsValidName(name))
            {
                throw ExceptionFactory.NxSerial_InvalidSerializationName(name);
            }

            Name = name;
        }

        private bool IsValidName(string name)
        {
            if (name.IsStringEmpty())
            {
                return false;
            }

            // char.IsLetter accepts Unicode letters, so accented or non-Latin letters pass, while
            // digits, spaces and underscores fail.
            foreach (var c in name)
            {
                if (!char.IsLetter(c))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
