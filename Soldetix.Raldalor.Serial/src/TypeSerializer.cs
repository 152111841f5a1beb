/*
 * Turns a single value into its serialized text by checking its exact type in turn. Null gives the
 * null literal, enums give their numeric value, strings are escaped with the quote character, and
 * DateTime uses the fixed date pattern. The Raldalor wrapper types are unwrapped and passed back
 * through Serialize. Anything else that is IConvertible is formatted with invariant culture, and
 * other types throw.
 */
using System;
using System.Globalization;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;

namespace Soldetix.Raldalor.Serial
{
    internal sealed class TypeSerializer
    {
        internal String Serialize(Object objectValue)
        {
            if (objectValue == null) return RaldalorSerializationConstants.NullObjectStr;

            Type type = objectValue.GetType();

            // Enums are written as their underlying number, so a member with value 3 gives 3, not
            // its name.
            if (type.IsEnum) return Convert.ToInt64(objectValue).ToString();


            if (type == typeof(String))
            {
                return SerializeString((String)objectValue);
            }

            // String and DateTime both implement IConvertible, so these checks must come before
            // the fallback below to get escaping and the date pattern.
            if (type == typeof(DateTime))
            {
                return SerializeDate((DateTime)objectValue);
            }

            if (type == typeof(RaldalorBoolean))
            {
                return Serialize(((RaldalorBoolean)objectValue).ValueNative);
            }

            if (type == typeof(RaldalorInt))
            {
                RaldalorInt numeric = (RaldalorInt)objectValue;
                // A RaldalorInt in its null state becomes the null literal before ValueNative is
                // read, as does RaldalorDate below.
                if (!numeric.IsNotNull) return RaldalorSerializationConstants.NullObjectStr;

                return Serialize(numeric.ValueNative);
            }

            if (type == typeof(RaldalorDate))
            {
                RaldalorDate date = (RaldalorDate)objectValue;
                if (!date.IsNotNull) return RaldalorSerializationConstants.NullObjectStr;

                return Serialize(date.ValueNative);
            }

            if (type == typeof(RaldalorString))
            {
                RaldalorString str = (RaldalorString)objectValue;
                return Serialize(str.ValueNative);
            }

            // Fallback for numbers and other primitives; uses invariant culture formatting.
            if (objectValue is IConvertible)
            {
                return ((IConvertible)objectValue).ToString(CultureInfo.InvariantCulture);
            }

            throw ExceptionFactory.NxSerial_UnknownTypeForSerialization(type.FullName);
        }

        private String SerializeDate(DateTime dateTimeObj)
        {
            return dateTimeObj.ToString(RaldalorSerializationConstants.DateFormatter);
        }

        private String SerializeString(String str)
        {
            return StringCex.EscapeString(str, RaldalorSerializationConstants.CharQuote);
        }
    }
}
