/*
 * String value type in which null and empty both mean Null: construction maps "" to null, so
 * IsNull, Length 0 and DBNull for databases apply to both. Unlike the other Raldalor types,
 * ValueNative never throws and returns an empty string for Null.
 */
using Soldetix.Raldalor.Serial;
using System;
using System.Diagnostics;

namespace Soldetix.Raldalor.Types
{
    [DebuggerDisplay("{DebuggerDisplay()}")]
    public struct RaldalorString
    {
        /// <summary>
        /// default(RaldalorString) also has a null native, so it equals Null.
        /// </summary>
        public static readonly RaldalorString Null = (RaldalorString)((String)null);

        string native;

        private string DebuggerDisplay()
        {
            return native ?? TypeLibrary.NullValueDesignator;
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
                return native ?? (object)DBNull.Value;
            }
        }

        public string ValueNative
        {
            get
            {
                return native ?? string.Empty;
            }
        }

        /// <summary>
        /// Returns 0 for Null, which also covers values built from an empty string.
        /// </summary>
        public int Length
        {
            get
            {
                return native == null ? 0 : native.Length;
            }
        }

        private RaldalorString(string initializer)
        {
            // Normalizes empty input to null, so RaldalorString from "" and from null are equal and
            // both IsNull.
            native = initializer.IsStringEmpty() ? null : initializer;
        }

        public static implicit operator RaldalorString(String initializer)
        {
            return new RaldalorString(initializer);
        }

        public static RaldalorString ConvertFromObject(object op)
        {
            return TypeLibrary.ObjectToRaldalorString(op);
        }

        public static bool operator ==(RaldalorString op1, RaldalorString op2)
        {
            // String.Compare orders null before any string and returns 0 for two nulls; the
            // comparison is culture-sensitive.
            return String.Compare(op1.native, op2.native) == 0;  // null equals null
        }

        public static bool operator !=(RaldalorString op1, RaldalorString op2)
        {
            return !(String.Compare(op1.native, op2.native) == 0);  // null equals null
        }

        public override int GetHashCode()
        {
            // Null hashes to 0, which is also what an empty-string input turns into.
            return native == null ? 0 : native.GetHashCode();
        }

        public override bool Equals(object op)
        {
            return op != null  &&  op.GetType() == GetType()  &&  this == (RaldalorString)op;
        }

        public override string ToString()
        {
            // Returns null, not an empty string, for Null; callers that want "" should use
            // ValueNative.
            return native;
        }
    }
}
