/*
 * Checks that RaldalorSerializer writes each member marked with RaldalorSerialization as a "key" :
 * value pair under its given key, and reads such text back into an existing object. It also checks
 * how Deserialize handles a null value, keys missing from the text, a value that does not parse,
 * and a list given where one value is expected. Each test builds its own serializer, and members
 * without the attribute are neither written nor read.
 */
using System;
using Soldetix.Raldalor.Serial;
using Soldetix.Raldalor.Types;
using Xunit;

namespace Libraries.Tests
{
    public class SerialTests
    {
        /// <summary>
        /// UserDefined is 7, not its position 2, so the round trip shows that an enum is written as
        /// its number.
        /// </summary>
        enum Period { Today, ThisWeek, UserDefined = 7 }

        /// <summary>
        /// Members of the kinds the export settings carry.
        /// </summary>
        class Settings
        {
            [RaldalorSerialization("period")]
            public Period period;
            [RaldalorSerialization("expComm")]
            public bool exportComments;
            [RaldalorSerialization("confDayLen")]
            public int dayLength;
            [RaldalorSerialization("dateFrom")]
            public DateTime from;
            [RaldalorSerialization("confTaskSel")]
            public RaldalorInt[] taskSelection;
            /// <summary>
            /// A property next to the fields: the round trip shows that marked properties are
            /// written and read as well.
            /// </summary>
            [RaldalorSerialization("title")]
            public string Title { get; set; }

            /// <summary>
            /// No attribute: it is set to 5 on the source and stays 0 on the fresh target.
            /// </summary>
            public int notSerialized;
        }

        [Fact]
        public void SettingsRoundTrip()
        {
            var serializer = new RaldalorSerializer();
            // One value of each member kind: an enum with a gap in its numbers, a bool, an int, a
            // DateTime to the second, an array with RaldalorInt.Null between two numbers, and a
            // string with spaces.
            var source = new Settings {
                period = Period.UserDefined, exportComments = true, dayLength = 8,
                from = new DateTime(2024, 1, 31, 23, 59, 58),
                taskSelection = new RaldalorInt[] { 12, RaldalorInt.Null, 3 },
                Title = "Week report 2", notSerialized = 5 };

            string text = serializer.Serialize(source);
            var target = new Settings();
            serializer.Deserialize(target, text);

            // A date is written as yyyyMMddHHmmss digits: 2024-01-31 23:59:58 gives
            // 20240131235958.
            Assert.Contains("\"period\" : 7", text);
            Assert.Contains("\"dateFrom\" : 20240131235958", text);
            Assert.Equal(Period.UserDefined, target.period);
            Assert.True(target.exportComments);
            Assert.Equal(8, target.dayLength);
            Assert.Equal(source.from, target.from);
            // The arrays are compared item by item, so the Null in the middle must come back in
            // its place.
            Assert.Equal(source.taskSelection, target.taskSelection);
            Assert.Equal("Week report 2", target.Title);
            Assert.Equal(0, target.notSerialized);
        }

        [Fact]
        public void NullSelectionStaysNullAndAbsentMembersKeepTheirValues()
        {
            var serializer = new RaldalorSerializer();
            var target = new Settings { dayLength = 8, taskSelection = new RaldalorInt[] { 1 } };

            // The text has only two pairs and no enclosing braces, and the capitalised True still
            // reads as the bool.
            serializer.Deserialize(target, "\"confTaskSel\" : null, \"expComm\" : True");

            // A null value clears the old one-item array; dayLength is absent from the text and
            // keeps its 8.
            Assert.Null(target.taskSelection);
            Assert.True(target.exportComments);
            Assert.Equal(8, target.dayLength);
        }

        [Fact]
        public void UnreadableValueNamesMemberAndType()
        {
            var serializer = new RaldalorSerializer();

            // The parse failure is wrapped: the message names the key and the full type name, and
            // the FormatException is kept as the inner exception.
            var ex = Assert.Throws<ApplicationException>(() => serializer.Deserialize(new Settings(), "\"confDayLen\" : abc"));
            Assert.Equal("The value of 'confDayLen' could not be read as type 'System.Int32'.", ex.Message);
            Assert.IsType<FormatException>(ex.InnerException);
        }

        [Fact]
        public void ListForSimpleMemberIsRejected()
        {
            var serializer = new RaldalorSerializer();

            // A bracketed list for an int member gets its own message, not a parse failure.
            var ex = Assert.Throws<ApplicationException>(() => serializer.Deserialize(new Settings(), "\"confDayLen\" : [1, 2]"));
            Assert.Equal("A simple value was expected for 'confDayLen'.", ex.Message);
        }
    }
}
