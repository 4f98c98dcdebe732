/*
 * Prints the licence check message without acting on it, asks for a Wi-Fi scan, then converts the
 * records in the first argument's file to CSV, saving it at the second argument's path and echoing
 * it.
 */
using System;
using System.IO;
using dalvarel;
using ESP_Data_Fetch;

namespace example
{
    // Usage: example DATA_FILE CSV_FILE
    public class Program
    {
        public static void Main(string[] args)
        {
            Console.WriteLine(license_manage.ValidateLicenses().Message);

            // A failed scan is printed and passed over, so the conversion still runs.
            try
            {
                WlanManager.ForceWlanScan();
                Console.WriteLine("Asked every Wi-Fi interface to scan.");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            var lines = File.ReadAllLines(args[0]);
            // The JSON exporter is used only when the first line starts with '{' after leading
            // spaces; an empty file goes to the URL-encoded one.
            var csv = lines.Length > 0 && lines[0].TrimStart().StartsWith("{")
                ? ExportToCSV.ExportJSONDataToExcel(lines, args[1])
                : ExportToCSV.ExportUrlEncodedDataToCSV(lines, args[1]);
            File.WriteAllText(args[1], csv);
            Console.Write(csv);
        }
    }
}
