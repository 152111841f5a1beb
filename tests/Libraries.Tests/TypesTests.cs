/*
 * Tests how RaldalorInt, RaldalorString and RaldalorDate move between native values, database
 * values and their Null instance. A database null converts to the type's Null, and Null goes back
 * out as DBNull.Value through ValueDatabase. ValueNative throws for a null int but reads as an
 * empty string for a null string. Null dates are skipped by Min and Max but make subtraction
 * throw. The last test gives TypeFactory an enum value that has no member, to check the full text
 * of the missing-case message.
 */
using System;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using Xunit;

namespace Libraries.Tests
{
    public class TypesTests
    {
        [Fact]
        public void IntFromDatabaseNullIsNullAndGoesBackAsDBNull()
        {
            RaldalorInt fromNull = RaldalorInt.ConvertFromObject(DBNull.Value);
            // A boxed int converts to its value. Other numeric types are refused, as
            // IntFromOtherNumericTypeIsRejected shows.
            RaldalorInt fromValue = RaldalorInt.ConvertFromObject(5);

            Assert.True(fromNull.IsNull);
            // Any null instance compares equal to RaldalorInt.Null, not only the Null field
            // itself.
            Assert.True(fromNull == RaldalorInt.Null);
            Assert.Same(DBNull.Value, fromNull.ValueDatabase);
            Assert.Equal(5, fromValue.ValueNative);
            Assert.True(fromValue != RaldalorInt.Null);
        }

        [Fact]
        public void NullIntHasNoNativeValueAndSaysSoFromItsResource()
        {
            // There is no int to give for Null, so ValueNative throws instead of returning zero.
            var ex = Assert.Throws<ApplicationException>(() => RaldalorInt.Null.ValueNative);
            Assert.Equal("The value of the RaldalorInt instance is undefined or corrupted.", ex.Message);
        }

        [Fact]
        public void IntFromOtherNumericTypeIsRejected()
        {
            // Even a boxed long that holds a small value is refused, and the message names its
            // type.
            var ex = Assert.Throws<ApplicationException>(() => RaldalorInt.ConvertFromObject(5L));
            Assert.Contains("'System.Int64'", ex.Message);
        }

        [Fact]
        public void EmptyStringIsNullButReadsAsEmpty()
        {
            // The plain string converts implicitly, and an empty string counts as null.
            RaldalorString empty = "";

            Assert.True(empty.IsNull);
            Assert.True(empty == RaldalorString.Null);
            // ValueNative of a null string is string.Empty, unlike RaldalorInt.Null, which throws.
            Assert.Equal(string.Empty, empty.ValueNative);
            Assert.Same(DBNull.Value, empty.ValueDatabase);
        }

        [Fact]
        public void NullDateLosesInMinAndMax()
        {
            RaldalorDate date = new DateTime(2024, 3, 15);

            // Null loses to a real date on either side, in both Min and Max. Only two nulls give
            // null.
            Assert.True(RaldalorDate.Min(RaldalorDate.Null, date) == date);
            Assert.True(RaldalorDate.Max(date, RaldalorDate.Null) == date);
            Assert.True(RaldalorDate.Min(RaldalorDate.Null, RaldalorDate.Null).IsNull);
        }

        [Fact]
        public void SubtractingNullDateThrows()
        {
            RaldalorDate date = new DateTime(2024, 3, 15);

            // Subtracting two dates gives a TimeSpan: dates one day apart give exactly one day.
            Assert.Equal(TimeSpan.FromDays(1), (RaldalorDate)new DateTime(2024, 3, 16) - date);
            var ex = Assert.Throws<ApplicationException>(() => date - RaldalorDate.Null);
            Assert.Equal("RaldalorDate instance that is null, can not participate in Minus operator.", ex.Message);
        }

        [Fact]
        public void MissingCaseMessageNamesTypeAndValue()
        {
            // TypeFactory's switch reaches the typed assert for a value outside the enum.
            var ex = Assert.Throws<ApplicationException>(() =>
                TypeFactory.MakeInstance(typeof(object), (TypeFactory.ConstructorVisibility)7));

            // The whole text is compared, so any change to the wording or to how the type name is
            // written breaks this test.
            Assert.Equal("No Case alternative for value (Type/Detail) 'Soldetix.Raldalor.TypeFactory+ConstructorVisibility'/'7' detected inside switch statement. Code may abort after showing this dialog.", ex.Message);
        }
    }
}
