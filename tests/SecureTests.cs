/*
 * Tests Secure's install record, which is kept in three stores: JO.dat in the user's application
 * data folder and two registry keys under the current user. The constructor and Dispose clear all
 * three stores, and Dispose also restores the registration state, so each test starts as a first
 * run.
 */
using System;
using System.IO;
using CydeVel;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts from cleared stores and leaves them cleared.
    /// </summary>
    public class SecureTests : IDisposable
    {
        private readonly ApplicationStat _registered = Secure.Instance.IsRegistered;

        public SecureTests()
        {
            ClearStores();
        }

        public void Dispose()
        {
            ClearStores();
            Secure.Instance.IsRegistered = _registered;
        }

        private static string DataFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JO.dat"); }
        }

        private static void ClearStores()
        {
            File.Delete(DataFile);
            // Passing false means no exception is thrown when the key does not exist.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\SyteDor\CommonJO", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Common\CommonJO", false);
        }

        [Fact]
        public void AlgorithmWritesTheInstallRecordThenCountsTheTrialDays()
        {
            // The first run writes the record with the password "--" and today's install time.
            Secure.Instance.Algorithm();

            DataStorage data = Secure.Instance.ReadDataFromStorage();
            Assert.Equal(DataStorageStatus.Ok, data.Status);
            Assert.Equal("--", data.Password);
            Assert.Equal(DateTime.Today, data.InstallTime.Date);

            // A second run on the same day reads that record and leaves 14 days remaining.
            Secure.Instance.Algorithm();

            Assert.Equal(14, Secure.Instance.RemainingDays);
        }

        [Fact]
        public void EnterPasswordRewritesAllThreeStores()
        {
            Secure.Instance.Algorithm();

            Assert.True(Secure.Instance.EnterPassword("secret"));

            DataStorage data = Secure.Instance.ReadDataFromStorage();
            Assert.Equal(DataStorageStatus.Ok, data.Status);
            Assert.Equal("secret", data.Password);
        }

        [Fact]
        public void EnterPasswordOnEmptyStoresIsFalse()
        {
            // With no record, EnterPassword returns false and writes nothing, so the stores still
            // read Empty.
            Assert.False(Secure.Instance.EnterPassword("secret"));

            Assert.Equal(DataStorageStatus.Empty, Secure.Instance.ReadDataFromStorage().Status);
        }

        [Fact]
        public void StoresThatDisagreeReadBroken()
        {
            Secure.Instance.Algorithm();
            // Writing a different encrypted value into one key makes the stores disagree.
            Registry.CurrentUser.CreateSubKey(@"Software\Common\CommonJO").SetValue("com", Secure.Encrypt("other3", true));

            Assert.Equal(DataStorageStatus.Broken, Secure.Instance.ReadDataFromStorage().Status);

            // With one store missing and two still present, the status stays Broken rather than
            // Empty.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Common\CommonJO");

            Assert.Equal(DataStorageStatus.Broken, Secure.Instance.ReadDataFromStorage().Status);
        }
    }
}
