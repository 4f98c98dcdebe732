/*
 * ForceWlanScan is given WLAN_INTERFACES as a comma list and WLAN_SCAN_LOG as a file path, and
 * must write each interface name on its own line in list order. The finally block clears both
 * variables and deletes the temp file so that no other test sees them.
 */
using System;
using System.IO;
using ESP_Data_Fetch;
using Xunit;

namespace tests
{
    public class WlanManagerTests
    {
        [Fact]
        public void ForceWlanScanAsksEveryInterfaceInTurn()
        {
            var log = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("WLAN_INTERFACES", "wlan0,wlan1");
            Environment.SetEnvironmentVariable("WLAN_SCAN_LOG", log);
            try
            {
                WlanManager.ForceWlanScan();
                Assert.Equal(new[] { "wlan0", "wlan1" }, File.ReadAllLines(log));
            }
            finally
            {
                Environment.SetEnvironmentVariable("WLAN_INTERFACES", null);
                Environment.SetEnvironmentVariable("WLAN_SCAN_LOG", null);
                File.Delete(log);
            }
        }
    }
}
