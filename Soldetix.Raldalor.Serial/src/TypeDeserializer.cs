/*
 * Converts the values that Tokenizer collected for one member into an object of the member's
 * declared type. Deserialize checks its arguments, answers a lone unquoted null with null, and
 * sends array types to DeserializeArray and all other types to DeserializeSimpleType.
 * DeserializeSimpleType picks a conversion by whether the value was quoted and by the target type,
 * in a fixed order of checks.
 */
using System;
using System.Globalization;
using Soldetix.Raldalor.Types;

namespace Soldetix.Raldalor.Serial
{
    internal sealed class TypeDeserializer
    {
        internal object Deserialize(string propertyName, Tokenizer.PropertyString[] propertyValues, Type propertyType)
        {
            if (StringCex.IsStringEmpty(propertyName)) {
                throw RaldalorAssert.StringParameterIsNull("TypeDeserializer.Deserialize", "propertyName");
            }
            if (propertyValues  == null) {
                throw RaldalorAssert.ParameterIsNull("TypeDeserializer.Deserialize", "propertyValues");
            }
            if (propertyType == null) {
                throw RaldalorAssert.ParameterIsNull("TypeDeserializer.Deserialize", "propertyType");
            }

            // NULL is only allowed if value array contains only one NULL explicit value
            if (propertyValues.Length == 1 && !propertyValues[0].Quoted && propertyValues[0].Value == "null") {
                return null;
            }

            if (propertyType.IsArray) {
                return DeserializeArray(propertyName, propertyValues, propertyType);
            }

            // A non-array member needs exactly one value, so an empty list or a list of two fails
            // here; for an array type an empty list gives an empty array.
            if (propertyValues.Length != 1) {
                throw ExceptionFactory.NxSerial_Deserial_SimpleValueExpected(propertyName);
            }

            // Every failure of the conversion, including the NxSerial exceptions raised inside it,
            // is wrapped with the member name and type; array elements are converted outside this
            // try, so their errors pass unwrapped.
            try {
                return DeserializeSimpleType(propertyName, propertyValues[0], propertyType);
            }
            catch (Exception ex) {
                throw ExceptionFactory.NxSerial_Deserial_Failed(propertyName, propertyType.FullName, ex);
            }
        }

        private object DeserializeArray(string propertyName, Tokenizer.PropertyString[] propertyValues, Type propertyType)
        {
            // Create array of correct type
            Type elementType = propertyType.GetElementType();
            // There is one element per value, so the values 1, 2 and 3 for an int[] give an array
            // of length 3.
            Int32 length = propertyValues.Length;
            Array array = Array.CreateInstance(elementType, length);

            for (int i = 0; i < length; i++) {
                array.SetValue(DeserializeSimpleType(propertyName, propertyValues[i], elementType), i);
            }
            return array;
        }

        private object DeserializeSimpleType(string propertyName, Tokenizer.PropertyString propertyValue, Type propertyType)
        {
            // A quoted value counts only as text, so a quoted 5 for an int member is rejected, not
            // converted.
            if (propertyValue.Quoted) {
                if (propertyType == typeof(string)) {
                    return propertyValue.Value;
                }
                if (propertyType == typeof(RaldalorString)) {
                    return (RaldalorString)propertyValue.Value;
                }
                
                throw ExceptionFactory.NxSerial_Deserial_QuotedNonString(propertyName, propertyType.FullName);
            }

            if (propertyType.IsEnum) {
                // Enums are read as numbers through long.Parse, so a name such as Red fails with
                // FormatException, while a number matching no declared member is still accepted.
                return Enum.ToObject(propertyType, long.Parse(propertyValue.Value));
            }

            // DateTime is IConvertible, so this check must come before the general conversion to
            // force the fixed fourteen-digit format.
            if (propertyType == typeof(DateTime)) {
                return DeserializeDate(propertyValue.Value);
            }

            // string is also IConvertible; checking it first keeps an unquoted word other than
            // null from becoming a string.
            if (propertyType == typeof(string)) {
                if (propertyValue.Value == "null") {
                    return null;
                }
                throw ExceptionFactory.NxSerial_Deserial_UnquotedString(propertyName);
            }

            // Covers the remaining convertible types such as bool, int and double, so true gives
            // true, and -12 gives -12 for an int member.
            if (typeof(IConvertible).IsAssignableFrom(propertyType)) {
                // Uses the invariant culture, as TypeSerializer does when it writes the text.
                return Convert.ChangeType(propertyValue.Value, propertyType, CultureInfo.InvariantCulture);
            }

            if (IsRaldalorType(propertyType)) {
                return DeserializeRaldalorType(propertyName, propertyValue.Value, propertyType);
            }

            throw ExceptionFactory.NxSerial_Deserial_UnknownType(propertyName, propertyType.FullName);
        }

        private bool IsRaldalorType(Type type)
        {
            return (type == typeof(RaldalorInt)
                    || type == typeof(RaldalorDate)
                    || type == typeof(RaldalorBoolean)
                    || type == typeof(RaldalorString));
        }

        private DateTime DeserializeDate(string propertyStr)
        {
            // Needs four year digits, then two digits each for month, day, hour, minute and
            // second, with no separators; the null provider means the current culture.
            return DateTime.ParseExact(propertyStr, "yyyyMMddHHmmss", null);
        }

        /// <summary>
        /// Of the special types only RaldalorString, RaldalorInt and RaldalorDate accept an unquoted null;
        /// RaldalorBoolean always needs "true" or "false".
        /// </summary>
        private object DeserializeRaldalorType(string propertyName, string propertyStr, Type propertyType)
        {
            if (typeof(RaldalorString) == propertyType) {
                if (propertyStr == "null") {
                    return RaldalorString.Null;
                }
                throw ExceptionFactory.NxSerial_Deserial_UnquotedString(propertyName);
            }
            if (typeof(RaldalorInt) == propertyType) {
                if (propertyStr == "null") {
                    return RaldalorInt.Null;
                }
                // Int32.Parse here uses the current culture, not the invariant one used for
                // IConvertible types above.
                return (RaldalorInt)Int32.Parse(propertyStr);
            }

            if (typeof(RaldalorBoolean) == propertyType) {
                // bool.Parse accepts true or false in any letter case and throws for anything
                // else.
                return (RaldalorBoolean)bool.Parse(propertyStr);
            }

            if (typeof(RaldalorDate) == propertyType) {
                if (propertyStr == "null") {
                    return RaldalorDate.Null;
                }
                return (RaldalorDate)DeserializeDate(propertyStr);
            }

            throw ExceptionFactory.NxSerial_Deserial_UnknownType(propertyName, propertyType.FullName);
        }
    }
}
