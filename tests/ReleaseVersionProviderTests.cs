/*
 * Runs against the release server and installer that stubs/release-server.sh serves. xUnit builds
 * a new instance for each test, so each one gets its own GUID-named folder under temp and keeps
 * its installs and run log apart from the other tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace FirefoxRegressionFinder.Tests
{
    /// <summary>
    /// Against the stand-ins that the README's test command starts (stubs/release-server.sh).
    /// </summary>
    public class ReleaseVersionProviderTests
    {
        /// <summary>
        /// Records every progress report in order, so the tests can check the last one.
        /// </summary>
        class Reports : List<string>, IProgress<string>
        {
            public void Report(string value) { Add(value); }
        }

        readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        [Fact]
        public void ListVersionsReadsTheReleasesLeavingOutOtherFolders()
        {
            var versions = ReleaseVersionProvider.ListVersions().ToList();

            // The names are sorted as text, which is why 4.0 and 5.0 come after 35.0.
            Assert.Equal("29.0 30.0 31.0 31.0b1 31.0esr 32.0 33.0 34.0 35.0 4.0 5.0", string.Join(" ", versions.OrderBy(x => x.VersionName)));
            Assert.Equal("/pub/firefox/releases/31.0b1/", versions.Single(x => x.VersionName == "31.0b1").DownloadUrl);
        }

        [Fact]
        public async Task InstallAsyncInstallsIntoAFolderOfTheReleaseOrGivesNull()
        {
            var provider = new ReleaseVersionProvider(_folder);
            var reports = new Reports();

            var folder = await provider.InstallAsync(new FirefoxVersion("31.0", "/pub/firefox/releases/31.0/"), reports);
            Assert.True(File.Exists(Path.Combine(folder, "firefox.exe")));
            Assert.Equal("31.0", File.ReadAllText(Path.Combine(folder, "release.txt")));
            // The finally block leaves an empty report as the last one after a success.
            Assert.Equal(string.Empty, reports.Last());

            // 29.0 is expected not to install, and the progress is still cleared.
            Assert.Null(await provider.InstallAsync(new FirefoxVersion("29.0", "/pub/firefox/releases/29.0/"), reports));
            Assert.Equal(string.Empty, reports.Last());
        }

        [Fact]
        public async Task RunFirefoxHandsOnTheUrlOrNothing()
        {
            var folder = await new ReleaseVersionProvider(_folder).InstallAsync(new FirefoxVersion("32.0", "/pub/firefox/releases/32.0/"), new Reports());
            var log = Path.Combine(_folder, "firefox-runs.log");

            // The space in the path checks that the quoting hands it over as one argument.
            ReleaseVersionProvider.RunFirefox(Path.Combine(folder, "firefox.exe"), "/home/a user/page.html");
            // RunFirefox does not wait, so the test polls for the log.
            SpinWait.SpinUntil(() => File.Exists(log), 20000);
            ReleaseVersionProvider.RunFirefox(Path.Combine(folder, "firefox.exe"), " ");
            SpinWait.SpinUntil(() => File.ReadAllLines(log).Length == 2, 20000);

            // A blank argument reaches firefox.exe as no argument, so the log line ends after the
            // release name.
            Assert.Equal(new[] { "32.0 /home/a user/page.html", "32.0 " }, File.ReadAllLines(log));
        }
    }
}
