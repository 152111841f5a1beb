/*
 * Nullable boolean value type whose Null state maps to DBNull for database use and throws when a
 * plain bool is demanded. Values come from implicit conversion from bool or bool?, or from
 * ConvertFromObject, which defers to TypeLibrary. Equality treats two nulls as equal, and the !
 * operator keeps null as null.
 */
using Soldetix.Raldalor.Serial;
using System;
using System.Diagnostics;

namespace Soldetix.Raldalor.Types
{
    [DebuggerDisplay("{DebuggerDisplay()}")]
    public struct RaldalorBoolean
    {
        /// <summary>
        /// default(RaldalorBoolean) also has a null native, so an uninitialized field equals Null.
        /// </summary>
        public static readonly RaldalorBoolean Null = (RaldalorBoolean)((bool?)null);

        public static readonly RaldalorBoolean False = (RaldalorBoolean)false;
        public static readonly RaldalorBoolean True = (RaldalorBoolean)true;

        bool? native;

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

        /// <summary>
        /// Boxes the bool when there is a value, or returns DBNull.Value for null, which is the
        /// form a database parameter expects.
        /// </summary>
        public object ValueDatabase
        {
            get
            {
                return native == null ? (object)DBNull.Value : native;
            }
        }

        public bool ValueNative
        {
            get
            {
                if (native == null)
                {
                    throw ExceptionFactory.RaldalorBoolean_NoNativeValue();
                }

                return native.Value;
            }
        }

        private RaldalorBoolean(bool initializer)
        {
            native = initializer;
        }

        private RaldalorBoolean(bool? initializer)
        {
            native = initializer;
        }

        public static implicit operator RaldalorBoolean(bool initializer)
        {
            return new RaldalorBoolean(initializer);
        }

        public static implicit operator RaldalorBoolean(bool? initializer)
        {
            return new RaldalorBoolean(initializer);
        }

        public static RaldalorBoolean ConvertFromObject(object op)
        {
            return TypeLibrary.ObjectToRaldalorBoolean(op);
        }

        /// <summary>
        /// Two nulls compare equal, and a null never equals True or False.
        /// </summary>
        public static bool operator ==(RaldalorBoolean op1, RaldalorBoolean op2)
        {
            return (op1.native == null && op2.native == null) || (op1.native != null && op2.native != null && op1.native.Value == op2.native.Value);
        }

        public static bool operator !=(RaldalorBoolean op1, RaldalorBoolean op2)
        {
            return !(op1 == op2);
        }

        public override int GetHashCode()
        {
            return native.GetHashCode();
        }

        public override bool Equals(object op)
        {
            // Requires the exact type, so comparing with a boxed bool gives false even when the
            // values match.
            return op != null && op.GetType() == GetType() && this == (RaldalorBoolean)op;
        }

        /// <summary>
        /// Three-valued negation: True and False swap, and Null stays Null.
        /// </summary>
        public static RaldalorBoolean operator !(RaldalorBoolean op)
        {
            return op.native == null ? RaldalorBoolean.Null : (op.native.Value ? RaldalorBoolean.False : RaldalorBoolean.True);
        }

        /// <summary>
        /// Nullable ToString gives an empty string for null, and "True" or "False" otherwise.
        /// </summary>
        public override string ToString()
        {
            return native.ToString();
        }
    }
}
