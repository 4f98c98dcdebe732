/*
 * Converts lines of device data into CSV text, one method for URL-encoded query strings and one
 * for JSON objects. Each method parses every line into a key-to-value dictionary and collects the
 * union of keys as columns, leaving out "deviceid" in any letter case. Both then write a header
 * row and one quoted row per parsed line. Cells are empty where a line lacks a column.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text;

namespace dalvarel
{
    public class ExportToCSV
    {
        public static string ExportUrlEncodedDataToCSV(string[] rawLines, string filePath)
        {
            // Null or empty input gives an empty string, not a header-only CSV.
            if (rawLines == null || rawLines.Length == 0)
                return "";

            var csvBuilder = new StringBuilder();
            var parsedData = new List<Dictionary<string, string>>();
            var consolidatedHeaders = new HashSet<string>();

            foreach (var line in rawLines)
            {
                // Each "key=value" piece is URL-decoded, so '+' becomes a space. A piece that does
                // not split into exactly two parts is dropped, such as "flag" or "a=b=c". A
                // repeated key keeps its last value. An empty line yields an empty dictionary and
                // still produces a row of empty cells.
                var pairs = line.Split('&')
                                .Select(kv => kv.Split('=').Select(WebUtility.UrlDecode).ToArray())
                                .Where(kv => kv.Length == 2)
                                .GroupBy(kv => kv[0])
                                .ToDictionary(g => g.Key, g => g.Last()[1]);

                foreach (var key in pairs.Keys)
                {
                    // The deviceid value stays in the dictionary but never gets a column, so it is
                    // never written. Other keys are matched ordinally, so "Temp" and "temp" become
                    // separate columns.
                    if (!key.Equals("deviceid", StringComparison.OrdinalIgnoreCase))
                        consolidatedHeaders.Add(key);
                }
                parsedData.Add(pairs);
            }

            // Column order follows the HashSet's enumeration order. Header names are written
            // unquoted, while cell values are quoted.
            var headers = consolidatedHeaders.ToList();
            csvBuilder.AppendLine(string.Join(",", headers));

            foreach (var dict in parsedData)
            {
                // Values are wrapped in quotes with inner quotes doubled. For example, lines
                // "temp=21&hum=40" and "temp=22&volt=3.3" give the header temp,hum,volt and the
                // rows "21","40", and "22",,"3.3".
                var row = headers.Select(h => dict.ContainsKey(h) ? "\"" + dict[h].Replace("\"", "\"\"") + "\"" : "");
                csvBuilder.AppendLine(string.Join(",", row));
            }
            return csvBuilder.ToString();
        }

        public static string ExportJSONDataToExcel(string[] rawLines, string filePath)
        {
            if (rawLines == null || rawLines.Length == 0)
                return "";

            var consolidatedHeaders = new HashSet<string>();
            var parsedData = new List<Dictionary<string, string>>();

            foreach (var line in rawLines)
            {
                if (string.IsNullOrWhiteSpace(line))
                    continue;
                var dict = new Dictionary<string, string>();
                // An invalid JSON line makes Parse throw, which aborts the whole export. Blank
                // lines and roots that are not objects are skipped without adding a row.
                var doc = JsonDocument.Parse(line.Trim());
                var root = doc.RootElement;
                if (root.ValueKind != JsonValueKind.Object)
                    continue;

                // When the root has an object named "di", only its properties become columns. The
                // other root properties are ignored, so the data is flattened one level.
                if (root.TryGetProperty("di", out var diElement) && diElement.ValueKind == JsonValueKind.Object)
                {
                    foreach (var prop in diElement.EnumerateObject())
                    {
                        if (!prop.Name.Equals("deviceid", StringComparison.OrdinalIgnoreCase))
                        {
                            // ToString gives the text of a string value and the JSON text of
                            // nested objects or arrays. A repeated property name overwrites the
                            // earlier value.
                            dict[prop.Name] = prop.Value.ToString();
                            consolidatedHeaders.Add(prop.Name);
                        }
                    }
                }
                else
                {
                    foreach (var prop in root.EnumerateObject())
                    {
                        if (!prop.Name.Equals("deviceid", StringComparison.OrdinalIgnoreCase))
                        {
                            dict[prop.Name] = prop.Value.ToString();
                            consolidatedHeaders.Add(prop.Name);
                        }
                    }
                }
                parsedData.Add(dict);
            }

            var headers = consolidatedHeaders.ToList();
            var csvBuilder = new StringBuilder();
            csvBuilder.AppendLine(string.Join(",", headers));

            foreach (var dict in parsedData)
            {
                var row = headers.Select(h => dict.ContainsKey(h) ? "\"" + dict[h].Replace("\"", "\"\"") + "\"" : "");
                csvBuilder.AppendLine(string.Join(",", row));
            }
            return csvBuilder.ToString();

        }

    }

}
