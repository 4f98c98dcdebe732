using System;
using dalvarel;
using Xunit;

namespace tests
{
    // One class, so that no two of these tests touch the stored licence at once.
    public class LicenseManageTests : IDisposable
    {
        public LicenseManageTests()
        {
            dalvarel.Properties.Settings.Default.license_data = "";
            license_manage.isLicensed = false;
        }

        public void Dispose()
        {
            dalvarel.Properties.Settings.Default.license_data = "";
            dalvarel.Properties.Settings.Default.Save();
        }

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
    }
}
