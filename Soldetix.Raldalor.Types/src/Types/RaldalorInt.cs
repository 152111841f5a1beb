/*
 * Nullable int value type with implicit conversion from int or int?, ConvertFromObject through
 * TypeLibrary, DBNull in place of null for databases, and a ValueNative that throws on Null. Two
 * nulls compare equal, and default(RaldalorInt) is Null.
 */
using System;
using System.Diagnostics;

namespace Soldetix.Raldalor.Types
{
    [DebuggerDisplay("{DebuggerDisplay()}")]
    public struct RaldalorInt
    {
        public static readonly RaldalorInt Null = (RaldalorInt)((int?)null);

        int? native;

        private string DebuggerDisplay()
        {
            return native == null ? TypeLibrary.NullValueDesignator : native.Value.ToString();
        }

        public bool IsNull
        {
            get
            {
                return native == null;
            }
        }
        public bool IsNotNull
        {
            get
            {
                return native != null;
            }
        }

        public object ValueDatabase
        {
            get
            {
                // Boxes the int when there is a value, so a database parameter gets either an int
                // or DBNull.Value.
                return native == null ? (object)DBNull.Value : native;
            }
        }

        public int ValueNative
        {
            get
            {
                if (native == null)
                {
                    throw ExceptionFactory.RaldalorInt_NoNativeValue();
                }

                return native.Value;
            }
        }

        private RaldalorInt(int initializer)
        {
            native = initializer;
        }

        private RaldalorInt(int? initializer)
        {
            native = initializer;
        }

        public static implicit operator RaldalorInt(int initializer)
        {
            return new RaldalorInt(initializer);
        }

        public static implicit operator RaldalorInt(int? initializer)
        {
            return new RaldalorInt(initializer);
        }

        public static RaldalorInt ConvertFromObject(object op)
        {
            return TypeLibrary.ObjectToRaldalorInt(op);
        }

        public static bool operator ==(RaldalorInt op1, RaldalorInt op2)
        {
            // True when both are null or both hold the same number; a null never equals 0.
            return (op1.native == null && op2.native == null)  ||  (op1.native != null && op2.native != null  &&  op1.native.Value == op2.native.Value);
        }

        public static bool operator !=(RaldalorInt op1, RaldalorInt op2)
        {
            return !(op1 == op2);
        }

        public override int GetHashCode()
        {
            // Nullable hash: 0 for null, otherwise the int's hash, so Null and 0 share a hash code
            // but are not equal.
            return native.GetHashCode();
        }

        public override bool Equals(object op)
        {
            // Only another boxed RaldalorInt can be equal; a boxed int gives false.
            return op != null  &&  op.GetType() == GetType()  &&  this == (RaldalorInt)op;
        }

        public override string ToString()
        {
            // Gives an empty string for Null.
            return native.ToString();
        }
    }
}
