/*
 * Checks that a LastUpdate record reads a comma separated line or an XML element into symbol,
 * timestamp and day, exposes them by name and by index from 1, and rejects malformed lines with a
 * generic Exception.
 */
using System;
using System.Xml;
using velroria.Historical.Client;
using Xunit;

namespace PELLELIX.Tests
{
    public class LastUpdateTests
    {
        [Fact]
        public void ParsesCommaSeparatedLineWithFieldsByNameAndByIndexFromOne()
        {
            // The trailing carriage return must not spoil the last field, which still reads as
            // byte 3.
            LastUpdate record = new LastUpdate("IBM,2026-01-05 10:30:00,3\r");

            Assert.Equal("IBM", record.Symbol);
            Assert.Equal(new DateTime(2026, 1, 5, 10, 30, 0), record.Timestamp);
            // Field names match whatever their case.
            Assert.Equal("IBM", record.Fields["SYMBOL"]);
            Assert.Equal(record.Timestamp, record.Fields["timestamp"]);
            Assert.Equal((byte)3, record.Fields[3]);
            Assert.Equal("IBM", record.Fields[1]);
            Assert.Equal(new[] { "Symbol", "Timestamp", "Day" }, record.Fields.FieldNames);
            // Index 0 and an unknown name both throw.
            Assert.Throws<Exception>(() => record.Fields[0]);
            Assert.Throws<Exception>(() => record.Fields["price"]);
        }

        [Fact]
        public void ReadsXmlElementAndTakesBadDayAsZero()
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml("<data><LastUpdate symbol=\"MSFT\" timestamp=\"2026-01-06 09:31:00\" day=\"x\" /></data>");

            LastUpdate record = new LastUpdate((XmlElement)xml.DocumentElement.FirstChild);

            Assert.Equal("MSFT", record.Symbol);
            Assert.Equal(new DateTime(2026, 1, 6, 9, 31, 0), record.Timestamp);
            // An unreadable day attribute becomes 0 instead of throwing.
            Assert.Equal((byte)0, record.Day);
        }

        /// <summary>
        /// The cases are a missing day field, a day of 256 that overflows a byte, and a null line;
        /// each gives the same message.
        /// </summary>
        [Theory]
        [InlineData("IBM,2026-01-05 10:30:00")]
        [InlineData("IBM,2026-01-05 10:30:00,256")]
        [InlineData(null)]
        public void RefusesBadLineWithOneGenericError(string line)
        {
            Exception e = Assert.Throws<Exception>(() => new LastUpdate(line));
            Assert.Equal("Invalid comma separated string", e.Message);
        }
    }
}
