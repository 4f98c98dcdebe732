/*
 * These tests exercise licence storage and validation. Both the persisted settings and the static
 * isLicensed flag are shared process-wide. Each test starts from an emptied store and a cleared
 * flag, stores licences for this machine's host id or another, and then checks the (IsValid,
 * Message) pair that ValidateLicenses returns along with the flag it leaves set.
 */
using System;
using dalvarel;
using Xunit;

namespace tests
{
    // One class, so that no two of these tests touch the stored licence at once.
    public class LicenseManageTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this wipe runs before each one; it is not
        /// saved, so only the in-memory setting changes.
        /// </summary>
        public LicenseManageTests()
        {
            dalvarel.Properties.Settings.Default.license_data = "";
            license_manage.isLicensed = false;
        }

        /// <summary>
        /// Saving the emptied value keeps licences written here from outliving the test run.
        /// </summary>
        public void Dispose()
        {
            dalvarel.Properties.Settings.Default.license_data = "";
            dalvarel.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Dates are day offsets from today: startDays -1 with expiryDays 10 gives a licence that
        /// began yesterday and ends ten days from now.
        /// </summary>
        private static void StoreLicense(string hostId, int startDays, int expiryDays)
        {
            license_manage.AddLicense(new LicenseDataM
            {
                Company = "Acme",
                Email = "ops@acme.test",
                StartDate = DateTime.Today.AddDays(startDays),
                ExpiryDate = DateTime.Today.AddDays(expiryDays),
                HostId = hostId,
                LicenseKey = "KEY-1",
            });
        }

        [Fact]
        public void AddedLicenseLoadsBackAndNoneLoadsEmpty()
        {
            Assert.Empty(license_manage.LoadLicenses());

            StoreLicense("HOST-1", -1, 10);

            var license = Assert.Single(license_manage.LoadLicenses());
            Assert.Equal(("Acme", "ops@acme.test", "HOST-1", "KEY-1"), (license.Company, license.Email, license.HostId, license.LicenseKey));
            Assert.Equal((DateTime.Today.AddDays(-1), DateTime.Today.AddDays(10)), (license.StartDate, license.ExpiryDate));
        }

        [Fact]
        public void NoLicenseOrAnotherHostsIsRefused()
        {
            var none = license_manage.ValidateLicenses();
            StoreLicense("00000000-0000-0000-0000-000000000000", -1, 100);
            var otherHost = license_manage.ValidateLicenses();

            Assert.False(none.IsValid);
            Assert.StartsWith("A valid license is required", none.Message);
            // A licence held under another host id produces exactly the same result as having no
            // licence at all.
            Assert.Equal(none, otherHost);
            Assert.False(license_manage.isLicensed);
        }

        [Fact]
        public void LicenseOutsideItsDatesIsExpired()
        {
            // The lower-cased host id still matches this host, so the refusal here comes from the
            // start date lying one day ahead.
            StoreLicense(license_manage.GetHostId().ToLowerInvariant(), 1, 100);
            Assert.Equal((false, "License is expired."), license_manage.ValidateLicenses());

            StoreLicense(license_manage.GetHostId(), -100, -1);
            Assert.Equal((false, "License is expired."), license_manage.ValidateLicenses());
            Assert.False(license_manage.isLicensed);
        }

        [Fact]
        public void LicenseNearItsEndWarnsAndFartherDoesNot()
        {
            // An expiry 30 days away is valid but warns with the day count; with 31 days the
            // message is empty.
            StoreLicense(license_manage.GetHostId().ToLowerInvariant(), -1, 30);
            Assert.Equal((true, "Your license will expire in 30 day(s). Please renew it soon."), license_manage.ValidateLicenses());
            Assert.True(license_manage.isLicensed);

            StoreLicense(license_manage.GetHostId(), -1, 31);
            Assert.Equal((true, ""), license_manage.ValidateLicenses());
        }
    }
}
