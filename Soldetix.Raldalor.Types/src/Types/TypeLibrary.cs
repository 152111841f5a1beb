/*
 * Converts a loosely typed object, such as a value read from a database, into a Raldalor value.
 * Null and DBNull give the type's Null, an instance of the target type passes through, and a
 * matching primitive goes through the implicit conversion. Any other type throws an exception
 * naming that type. Each ConvertFromObject method calls the matching converter here.
 */
using System;

namespace Soldetix.Raldalor.Types
{
    /// <summary>
    /// Converts loosely typed values, such as those read from a database, into the Raldalor value
    /// types.
    /// </summary>
    internal static class TypeLibrary
    {
        /// <summary>
        /// Text shown by the debugger displays for a null value.
        /// </summary>
        internal const string NullValueDesignator = "#null";

        internal static RaldalorInt ObjectToRaldalorInt(object initializer)
        {
            if (initializer == null || initializer is DBNull)
            {
                return RaldalorInt.Null;
            }
            else if (initializer is RaldalorInt)
            {
                return (RaldalorInt)initializer;
            }
            else if (initializer is Int32)
            {
                // The unboxed int converts implicitly, so the result is never Null here.
                return (Int32)initializer;
            }
            else if (initializer is Int32?)
            {
                return (Int32?)initializer;
            }
            else
            {
                // For example, a boxed long 5 is not an Int32, so it throws with the name
                // System.Int64 rather than narrowing.
                throw ExceptionFactory.RaldalorInt_InvInitializerType(initializer.GetType().FullName);
            }
        }

        internal static RaldalorDate ObjectToRaldalorDate(object initializer)
        {
            if (initializer == null || initializer is DBNull)
            {
                return RaldalorDate.Null;
            }
            if (initializer is RaldalorDate)
            {
                return (RaldalorDate)initializer;
            }
            else if (initializer is DateTime)
            {
                // A boxed DateTime is converted to DateTime? and then implicitly to RaldalorDate.
                return ((DateTime?)initializer);
            }
            else if (initializer is DateTime)
            {
                return (DateTime?)initializer;
            }
            else
            {
                throw ExceptionFactory.RaldalorDate_InvInitializerType(initializer.GetType().FullName);
            }
        }

        internal static RaldalorBoolean ObjectToRaldalorBoolean(object initializer)
        {
            if (initializer == null || initializer is DBNull)
            {
                return RaldalorBoolean.Null;
            }
            else if (initializer is RaldalorBoolean)
            {
                return (RaldalorBoolean)initializer;
            }
            else if (initializer is Boolean)
            {
                return (Boolean)initializer;
            }
            else if (initializer is Boolean?)
            {
                return (Boolean?)initializer;
            }
            else
            {
                throw ExceptionFactory.RaldalorBoolean_InvInitializerType(initializer.GetType().FullName);
            }
        }

        internal static RaldalorString ObjectToRaldalorString(object initializer)
        {
            if (initializer == null || initializer is DBNull)
            {
                return RaldalorString.Null;
            }
            else if (initializer is RaldalorString)
            {
                return (RaldalorString)initializer;
            }
            else if (initializer is String)
            {
                // Goes through the RaldalorString conversion, so an empty string becomes Null.
                return (String)initializer;
            }
            else if (initializer is Guid)
            {
                // The "N" format writes the Guid as 32 hexadecimal digits without hyphens or
                // braces.
                return ((Guid)initializer).ToString("N");
            }
            else
            {
                // Other types, including numbers and booleans, are not turned into text and throw
                // instead.
                throw ExceptionFactory.RaldalorString_InvInitializerType(initializer.GetType().FullName);
            }
        }
    }
}
