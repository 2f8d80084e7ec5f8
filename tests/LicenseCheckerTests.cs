using System;
using System.IO;
using TextInflate.Services;
using Xunit;

namespace TextInflate.Tests
{
    public class LicenseCheckerTests
    {
        [Fact]
        public void RefusesMissingMalformedAndWrongDigestFiles()
        {
            // The application-data folder is moved to a new temporary one (as Mono reads it), and
            // the test stops before writing anywhere else.
            string home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            Assert.StartsWith(home, AppPaths.dataLicensePath);

            Assert.False(LicenseChecker.IsLicenseValid());
            foreach (string content in new[] { "no separator", "a:b:c", Environment.UserName + ":" + new string('0', 64) })
            {
                File.WriteAllText(AppPaths.dataLicensePath, content);
                Assert.False(LicenseChecker.IsLicenseValid());
                Assert.Equal("", LicenseChecker.GetLicensedUser());
            }
            Directory.Delete(home, true);
        }
    }
}
