/*
 * Stores and checks a license tied to this machine. A license is serialized as JSON into the
 * application's user settings, and the machine is identified by the UUID that WMI reports for the
 * computer product. ValidateLicenses loads the stored licenses, picks the one whose HostId matches
 * this machine, and checks today's date against its start and expiry dates. It also warns when
 * fewer than 30 days remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text.Json;

namespace dalvarel
{
    public class LicenseDataM
    {
        public string Company { get; set; }
        public string Email { get; set; }
        public DateTime StartDate {  get; set; }
        public DateTime ExpiryDate { get; set; }
        public string HostId { get; set; }
        public string LicenseKey { get; set; }
    }

    public class license_manage
    {
        /// <summary>
        /// Set to true on both success paths of ValidateLicenses. Failure paths leave it unchanged.
        /// </summary>
        public static bool isLicensed = false;
        /// <summary>
        /// Stores a one-element list, replacing whatever license data was saved before.
        /// </summary>
        public static void AddLicense(LicenseDataM newLicense)
        {
            var licenses = new List<LicenseDataM> { newLicense };
            var options = new JsonSerializerOptions { WriteIndented = true };
            Properties.Settings.Default.license_data = JsonSerializer.Serialize(licenses, options);
            Properties.Settings.Default.Save();
        }

        public static List<LicenseDataM> LoadLicenses()
        {
            if (string.IsNullOrEmpty(Properties.Settings.Default.license_data))
                return new List<LicenseDataM>();

            return JsonSerializer.Deserialize<List<LicenseDataM>>(Properties.Settings.Default.license_data) ?? new List<LicenseDataM>();
        }

        public static string GetHostId()
        {
            string hostId = "";
            // Takes the UUID of the first Win32_ComputerSystemProduct instance and returns an
            // empty string if WMI returns none.
            using (var searcher = new ManagementClass("Win32_ComputerSystemProduct"))
            {
                foreach (var obj in searcher.GetInstances())
                {
                    hostId = obj.Properties["UUID"].Value.ToString();
                    break;
                }
            }
            return hostId;
        }

        public static (bool IsValid, string Message) ValidateLicenses()
        {
            DateTime today = DateTime.Now;
            string hostId = GetHostId();
            var licenses = LoadLicenses();

            if (licenses.Count == 0)
                return (false, "A valid license is required to continue using Telronex Desktop. Please provide your license key by clicking Info menu to unlock the full experience.");

            // HostIds are compared ignoring case, and the first matching license wins.
            var license = licenses.FirstOrDefault(l => l.HostId.Equals(hostId, StringComparison.OrdinalIgnoreCase));
            if (license == null)
                return (false, "A valid license is required to continue using Telronex Desktop. Please provide your license key by clicking Info menu to unlock the full experience.");

            // Only the date part of now is compared, so a license whose ExpiryDate is midnight of
            // some day stays valid through that whole day.
            if (today.Date < license.StartDate || today.Date > license.ExpiryDate)
                return (false, "License is expired.");

            // The difference is rounded up for display. An ExpiryDate 2.5 days after today's
            // midnight shows "3 day(s)", and expiry today shows 0.
            var remainingDays = license.ExpiryDate - today.Date;
            if (remainingDays.TotalDays <= 30)
            {
                isLicensed = true;
                return (true, $"Your license will expire in {Math.Ceiling(remainingDays.TotalDays)} day(s). Please renew it soon.");
            }
            isLicensed = true;
            return (true, ""); // Valid license
        }
    }
}
