/*
 * Nullable date-time value type for database work: Null maps to DBNull, reading ValueNative on
 * Null throws, and values come from DateTime, DateTime? or TypeLibrary. Min and Max treat a null
 * side as absent rather than as smallest and return the other operand. The mixed overloads return
 * a plain DateTime because one side always has a value. Subtraction yields a TimeSpan and refuses
 * null operands.
 */
using Soldetix.Raldalor.Serial;
using System;
using System.Diagnostics;

namespace Soldetix.Raldalor.Types
{
    [DebuggerDisplay("{DebuggerDisplay()}")]
    public struct RaldalorDate
    {
        public static readonly RaldalorDate Null = (RaldalorDate)((DateTime?)null);

        /// <summary>
        /// Left null by default(RaldalorDate), so an uninitialized value equals Null.
        /// </summary>
        DateTime? native;

        private string DebuggerDisplay()
        {
            // The "u" pattern gives a sortable text without converting the time zone.
            return native == null ? TypeLibrary.NullValueDesignator : native.Value.ToString("u");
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
                return native == null ? (object)DBNull.Value : native;
            }
        }

        public DateTime ValueNative
        {
            get
            {
                if (native == null)
                {
                    throw ExceptionFactory.RaldalorDate_NoNativeValue();
                }

                return native.Value;
            }
        }

        public static RaldalorDate Now
        {
            get
            {
                return new RaldalorDate(DateTime.Now);
            }
        }

        /// <summary>
        /// Drops the time of day and keeps Null as Null.
        /// </summary>
        public RaldalorDate Date
        {
            get
            {
                return native == null ? Null : (RaldalorDate)native.Value.Date;
            }
        }

        /// <summary>
        /// Rebuilds the current time from its parts down to whole seconds, dropping fractions; the
        /// result's Kind is Unspecified, not Local as with Now.
        /// </summary>
        public static RaldalorDate NowSec
        {
            get
            {
                DateTime now = DateTime.Now;
                return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            }
        }


        private RaldalorDate(DateTime initializer)
        {
            native = initializer;
        }

        private RaldalorDate(DateTime? initializer)
        {
            native = initializer;
        }

        public static implicit operator RaldalorDate(DateTime initializer)
        {
            return new RaldalorDate(initializer);
        }

        public static implicit operator RaldalorDate(DateTime? initializer)
        {
            return new RaldalorDate(initializer);
        }

        public static RaldalorDate ConvertFromObject(object op)
        {
            return TypeLibrary.ObjectToRaldalorDate(op);
        }

        public static bool operator ==(RaldalorDate op1, RaldalorDate op2)
        {
            return (op1.native == null && op2.native == null)  ||  (op1.native != null && op2.native != null  &&  op1.native.Value == op2.native.Value);
        }

        public static bool operator !=(RaldalorDate op1, RaldalorDate op2)
        {
            return !(op1 == op2);
        }

        public override int GetHashCode()
        {
            return native.GetHashCode();
        }

        public override bool Equals(object op)
        {
            return op != null  &&  op.GetType() == GetType()  &&  this == (RaldalorDate)op;
        }

        /// <summary>
        /// Null loses: Min(Null, d) and Min(d, Null) both give d, and two nulls give Null. On equal
        /// dates op2 is returned, because the test is strict.
        /// </summary>
        public static RaldalorDate Min(RaldalorDate op1, RaldalorDate op2)
        {
            if (op2.IsNull  ||  (op1.IsNotNull  &&  op1.ValueNative < op2.ValueNative))
            {
                return op1;
            }
            else
            {
                return op2;
            }
        }

        /// <summary>
        /// A null op1 is ignored, so the result is op2; op1 wins only when it is strictly earlier.
        /// </summary>
        public static DateTime Min(RaldalorDate op1, DateTime op2)
        {
            if (op1.IsNotNull  &&  op1.ValueNative < op2)
            {
                return op1.ValueNative;
            }
            else
            {
                return op2;
            }
        }

        public static DateTime Min(DateTime op1, RaldalorDate op2)
        {
            if (op2.IsNotNull  &&  op2.ValueNative < op1)
            {
                return op2.ValueNative;
            }
            else
            {
                return op1;
            }
        }

        /// <summary>
        /// On a tie, op1 is returned.
        /// </summary>
        public static DateTime Min(DateTime op1, DateTime op2)
        {
            if (op1 <= op2)
            {
                return op1;
            }
            else
            {
                return op2;
            }
        }


        /// <summary>
        /// Mirrors Min: a null side is ignored and ties return op2.
        /// </summary>
        public static RaldalorDate Max(RaldalorDate op1, RaldalorDate op2)
        {
            if (op2.IsNull  ||  (op1.IsNotNull  &&  op1.ValueNative > op2.ValueNative))
            {
                return op1;
            }
            else
            {
                return op2;
            }
        }

        /// <summary>
        /// A null op1 yields op2; op1 is returned only when it is strictly later.
        /// </summary>
        public static DateTime Max(RaldalorDate op1, DateTime op2)
        {
            if (op1.IsNotNull  &&  op1.ValueNative > op2)
            {
                return op1.ValueNative;
            }
            else
            {
                return op2;
            }
        }

        public static DateTime Max(DateTime op1, RaldalorDate op2)
        {
            if (op2.IsNotNull  &&  op2.ValueNative > op1)
            {
                return op2.ValueNative;
            }
            else
            {
                return op1;
            }
        }

        public static DateTime Max(DateTime op1, DateTime op2)
        {
            if (op1 >= op2)
            {
                return op1;
            }
            else
            {
                return op2;
            }
        }


        /// <summary>
        /// Returns op1 minus op2, which is negative when op1 is earlier; for example, 10:30 minus
        /// 10:00 on the same day is 30 minutes.
        /// </summary>
        public static TimeSpan operator- (RaldalorDate op1, RaldalorDate op2)
        {
            if (op1.IsNull   ||   op2.IsNull)
            {
                throw ExceptionFactory.RaldalorDate_OpMinus_OperandNull();
            }

            return op1.ValueNative - op2.ValueNative;
        }

        /// <summary>
        /// Gives an empty string for Null, otherwise the current-culture DateTime text.
        /// </summary>
        public override string ToString()
        {
            return native.ToString();
        }
    }
}
