/*
 * Both exporters must produce the same CSV shape. The header lists keys in first-seen order and
 * drops any deviceid key whatever its case. Present values are quoted with inner quotes doubled,
 * missing ones are left empty, lines end with Environment.NewLine, and null or empty input gives
 * an empty string.
 */
using System;
using dalvarel;
using Xunit;

namespace tests
{
    public class ExportToCSVTests
    {
        [Fact]
        public void UrlEncodedRecordsBecomeCsvWithoutDeviceId()
        {
            var csv = ExportToCSV.ExportUrlEncodedDataToCSV(new[]
            {
                "deviceid=7&temp=21.5&place=Hall%2C+North",
                "DeviceId=8&hum=40&temp=22",
                "deviceid=9&place=A%26B+%3D+%22C%22",
            }, "out.csv");

            // '+' and percent escapes are decoded before quoting, so the comma in 'Hall, North'
            // and the quotes around C end up inside their quoted fields.
            Assert.Equal("temp,place,hum\n\"21.5\",\"Hall, North\",\n\"22\",,\"40\"\n,\"A&B = \"\"C\"\"\",\n".Replace("\n", Environment.NewLine), csv);
            Assert.Equal("", ExportToCSV.ExportUrlEncodedDataToCSV(new string[0], "out.csv"));
            Assert.Equal("", ExportToCSV.ExportUrlEncodedDataToCSV(null, "out.csv"));
        }

        [Fact]
        public void JsonRecordsBecomeCsvFromDiOrTopLevel()
        {
            // A 'di' object's fields stand in for the top-level ones, so 'id' never becomes a
            // column, and the blank and '[1]' lines yield no row.
            var csv = ExportToCSV.ExportJSONDataToExcel(new[]
            {
                "{\"id\":\"skipped\",\"di\":{\"DEVICEID\":\"a1\",\"temp\":21.5,\"name\":\"\\\"pump\\\"\"}}",
                "",
                "[1]",
                " {\"hum\":40,\"deviceid\":\"a2\",\"temp\":3} ",
            }, "out.csv");

            Assert.Equal("temp,name,hum\n\"21.5\",\"\"\"pump\"\"\",\n\"3\",,\"40\"\n".Replace("\n", Environment.NewLine), csv);
            Assert.Equal("", ExportToCSV.ExportJSONDataToExcel(new string[0], "out.csv"));
            Assert.Equal("", ExportToCSV.ExportJSONDataToExcel(null, "out.csv"));
        }
    }
}
