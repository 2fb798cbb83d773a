/*
 * Checks the rules the listing and the bisect rely on: how release names are parsed into numbers
 * and flags, how the installer address is built, the comparer's order within and across majors,
 * and how the picker chooses the next or middle release from an unsorted list, returning
 * FirefoxVersion.Null when no choice exists.
 */
using System;
using System.Linq;
using Xunit;

namespace FirefoxRegressionFinder.Tests
{
    /// <summary>
    /// The parsing, download address, ordering and picking rules that listing and bisecting rest on.
    /// </summary>
    public class RulesTests
    {
        static FirefoxVersion[] Versions(string names)
        {
            return names.Split(' ').Select(x => new FirefoxVersion(x)).ToArray();
        }

        [Theory]
        [InlineData("31.0", "31.0.0")]
        [InlineData("3.6.28", "3.6.28")]
        [InlineData("31.0b3", "31.0.0b3")]
        [InlineData("3.6.3b1", "3.6.3b1")]
        [InlineData("3.0rc2", "3.0.0rc2")]
        [InlineData("24.1.0esr", "24.1.0esr")]
        public void ParsesReleaseNames(string name, string parsed)
        {
            var v = new FirefoxVersion(name);
            // A missing patch number reads as 0, so "31.0b3" rebuilds as 31.0.0b3.
            Assert.Equal(parsed, v.MajorVersion + "." + v.MinorVersion + "." + v.PatchVersion
                + (v.Beta ? "b" + v.BetaVersion : "") + (v.ReleaseCandidate ? "rc" + v.ReleaseCandidateVersion : "")
                + (v.ExtendedSupportRelease ? "esr" : ""));
        }

        [Fact]
        public void NameThatIsNoReleaseThrows()
        {
            // This FormatException is what lets ListVersions skip folder names such as "latest".
            Assert.Throws<FormatException>(() => new FirefoxVersion("latest"));
        }

        [Fact]
        public void FullDownloadUrlJoinsHostFolderPlatformAndInstaller()
        {
            var v = new FirefoxVersion("31.0", FirefoxVersion.DownloadReleasesFolder + "31.0/");
            // The address is host, then release folder, then win32/en-US/, then "Firefox Setup
            // NAME.exe".
            Assert.Equal(FirefoxVersion.DownloadBaseHost + "/pub/firefox/releases/31.0/win32/en-US/Firefox Setup 31.0.exe",
                v.GetFullDownloadUrl(FirefoxVersionPlatform.Win32));
        }

        [Fact]
        public void ComparerOrdersMajorThenBetaCandidatePlainEsrThenNumbers()
        {
            var ordered = "30.0 30.0.1 31.0b1 31.0b2 31.0rc1 31.0rc2 31.0 31.0.1 31.1 31.0esr 32.0b1";
            // The input is reversed so that only the comparer can produce this order: within major
            // 31, betas come before candidates, then plain releases, then esr after 31.1.
            Assert.Equal(ordered, string.Join(" ", Versions(ordered).Reverse().OrderBy(x => x, new FirefoxVersionComparer())));
        }

        [Fact]
        public void PickerFindsNextAndMiddleOrNull()
        {
            var versions = Versions("33.0 30.0 34.0 31.0 32.0");
            Func<string, FirefoxVersion> v = x => new FirefoxVersion(x);

            // The list is unordered, yet Next still gives the next higher release; for 34.0, or
            // for 29.0, which is not in the list, it gives Null.
            Assert.Equal("32.0", FirefoxVersionPicker.Next(versions, v("31.0")).VersionName);
            Assert.Equal(FirefoxVersion.Null, FirefoxVersionPicker.Next(versions, v("34.0")));
            Assert.Equal(FirefoxVersion.Null, FirefoxVersionPicker.Next(versions, v("29.0")));
            // From 30.0 to 34.0 the middle is 32.0; for neighbours 33.0 and 34.0 the upper one
            // comes back, and reversed or equal bounds give Null.
            Assert.Equal("32.0", FirefoxVersionPicker.Middle(versions, v("30.0"), v("34.0")).VersionName);
            Assert.Equal("34.0", FirefoxVersionPicker.Middle(versions, v("33.0"), v("34.0")).VersionName);
            Assert.Equal(FirefoxVersion.Null, FirefoxVersionPicker.Middle(versions, v("34.0"), v("30.0")));
            Assert.Equal(FirefoxVersion.Null, FirefoxVersionPicker.Middle(versions, v("30.0"), v("30.0")));
        }
    }
}
