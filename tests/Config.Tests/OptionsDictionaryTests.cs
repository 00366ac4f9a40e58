/*
 * Tests the OptionsDictionary singleton, which holds option values under full registry-style names
 * and writes chosen ones to the current user's registry. xUnit builds a new test object for each
 * test, so each test gets its own random subkey under Software\ValdaRix.Tests and never reads
 * values saved by another. Dispose runs after every test and removes that whole tree. One test
 * writes to the real PacsCube JobRestart key instead, so Dispose also deletes just that value
 * there. The dictionary itself is a singleton, so values set in memory outlive each test; only the
 * registry side is cleaned.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using ValdaRix.Config;
using ValdaRix.Config.Definitions.OptionNames;
using Xunit;

namespace Config.Tests
{
    public class OptionsDictionaryTests : IDisposable
    {
        private const string Root = @"HKEY_CURRENT_USER\Software\ValdaRix\PacsCube";
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, a key name unique to this test
        /// object.
        /// </summary>
        private readonly string _key = @"HKEY_CURRENT_USER\Software\ValdaRix.Tests\" + Guid.NewGuid().ToString("N");
        private readonly OptionsDictionary _options = OptionsDictionary.GetSingleton();

        public void Dispose()
        {
            // Passing false means a missing tree is not an error, as when a test saved nothing
            // under the test root.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\ValdaRix.Tests", false);
            // The real JobRestart key may hold other settings, so only the value that the
            // JobRestart test wrote is deleted; OpenSubKey gives null when the key is absent,
            // hence the null-conditional call.
            using (RegistryKey jobRestart = Registry.CurrentUser.OpenSubKey(@"Software\ValdaRix\PacsCube\DCSTask\JobRestart", true))
                jobRestart?.DeleteValue("MaxErrorRetries", false);
        }

        [Fact]
        public void OptionFullNames_AreRootDCSTaskClassShortName()
        {
            // Each option's name is its full registry path: the PacsCube root, DCSTask, the
            // settings class's short name, then the option name.
            Assert.Equal(new[] { Root + @"\DCSTask\JobRestart\Active", Root + @"\DCSTask\JobRestart\ErrorRetryStatus",
                Root + @"\DCSTask\JobRestart\MaxErrorRetries", Root + @"\DCSTask\JobRestart\SleepInterval", Root + @"\DCSTask\JobRestart\TimerInterval" },
                new[] { JobRestartSettings.Active, JobRestartSettings.ErrorRetryStatus, JobRestartSettings.MaxErrorRetries,
                    JobRestartSettings.SleepInterval, JobRestartSettings.TimerInterval });
            Assert.Equal(new[] { Root + @"\DCSTask\DeviceStats\Active", Root + @"\DCSTask\DeviceStats\RestAPIUrl",
                Root + @"\DCSTask\DeviceStats\SleepInterval", Root + @"\DCSTask\DeviceStats\TimerInterval" },
                new[] { DeviceStatsSettings.Active, DeviceStatsSettings.RestAPIUrl, DeviceStatsSettings.SleepInterval, DeviceStatsSettings.TimerInterval });
        }

        [Fact]
        public void JobRestartMaxErrorRetries_SavedAndReadBackByItsFullName()
        {
            _options[JobRestartSettings.MaxErrorRetries] = 7;
            // The first argument is the registry key to write to; the test expects the value to
            // land there under the name MaxErrorRetries.
            _options.SaveSingleOption(JobRestartSettings.FULL_REG_KEY, JobRestartSettings.MaxErrorRetries);

            // Registry.GetValue reads the registry directly, so this checks what was actually
            // written, independent of OptionsDictionary.
            Assert.Equal(7, Registry.GetValue(JobRestartSettings.FULL_REG_KEY, "MaxErrorRetries", null));
            Assert.Equal(7, _options.GetInt32(JobRestartSettings.MaxErrorRetries));
        }

        [Fact]
        public void RoundTrip_PerValueType()
        {
            // Strings, booleans kept as the text TRUE and FALSE, string arrays and byte arrays are
            // each saved and then read back through the matching typed getter.
            Save("S", "pacs.example:104");
            Save("On", "TRUE");
            Save("Off", "FALSE");
            Save("Names", new[] { "CT", "MR" });
            Save("Bytes", new byte[] { 0, 1, 255 });

            Assert.Equal("pacs.example:104", _options.GetString(_key + @"\S"));
            Assert.True(_options.GetBool(_key + @"\On"));
            Assert.False(_options.GetBool(_key + @"\Off"));
            Assert.Equal(new[] { "CT", "MR" }, _options.GetStringArray(_key + @"\Names"));
            Assert.Equal(new byte[] { 0, 1, 255 }, _options.GetByteArray(_key + @"\Bytes"));
        }

        [Fact]
        public void MissingOrMistypedOption_Throws()
        {
            // "yes" is a string, so reading it as a number is expected to fail with
            // InvalidCastException, and reading it as a boolean with FormatException, since it is
            // neither TRUE nor FALSE.
            Save("S", "yes");
            Assert.Throws<KeyNotFoundException>(() => _options.GetString(_key + @"\Absent"));
            Assert.Throws<KeyNotFoundException>(() => _options.GetInt32(_key + @"Absent\Value"));
            Assert.Throws<InvalidCastException>(() => _options.GetInt32(_key + @"\S"));
            Assert.Throws<FormatException>(() => _options.GetBool(_key + @"\S"));
            // Saving a name that was never put into the dictionary is expected to throw
            // KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => _options.SaveSingleOption(_key, _key + @"\NeverSet"));
        }

        /// <summary>
        /// Every test value goes under this test's own key, and the same key is passed as the place
        /// to save it.
        /// </summary>
        private void Save(string name, object value)
        {
            _options[_key + @"\" + name] = value;
            _options.SaveSingleOption(_key, _key + @"\" + name);
        }
    }
}
