/*
 * Parses a Firefox release name such as "5.0b2" or "10.0.2esr" into numeric parts and flags, and
 * builds its installer file name and win32 download address. Equality and the == and != operators
 * go through FirefoxVersionComparer. The hash code is built from the same parsed fields that the
 * comparer checks.
 */
using System;
using System.Linq;

namespace FirefoxRegressionFinder
{
    public struct FirefoxVersion
    {
        #region Constants

        /// <summary>
        /// The host is read once, when the type's statics initialise, from the
        /// FIREFOX_DOWNLOAD_HOST environment variable, falling back to the public release server
        /// when that variable is unset.
        /// </summary>
        public static readonly string DownloadBaseHost = Environment.GetEnvironmentVariable("FIREFOX_DOWNLOAD_HOST") ?? @"https://ftp.mozilla.org";
        public const string DownloadReleasesFolder = @"/pub/firefox/releases/";
        public static readonly string DownloadBaseUrl = DownloadBaseHost + DownloadReleasesFolder;
        public const string Localization = @"en-US";

        #endregion
        #region Fields

        /// <summary>
        /// Default value used as a "no version" marker: VersionName is null and every number and
        /// flag is zero or false. It compares equal to itself because the comparer matches the two
        /// null names first.
        /// </summary>
        public static FirefoxVersion Null = default(FirefoxVersion);

        #endregion

        #region Constructors

        public FirefoxVersion(string versionName, string downloadUrl = "")
            : this()
        {
            VersionName = versionName;
            DownloadUrl = downloadUrl;

            // These flags are plain substring tests, so more than one can be true; the branches
            // below check Beta first, then release candidate, then ESR.
            ExtendedSupportRelease = VersionName.Contains("esr");
            Beta = VersionName.Contains("b");
            ReleaseCandidate = VersionName.Contains("rc");

            var nameParts = VersionName.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            MajorVersion = short.Parse(nameParts[0]);
            // A "b" may sit in the minor part ("x.yb2") or the patch part ("x.y.zb2").
            if (Beta)
            {
                // For "5.0b2" the parts are "5" and "0b2", and splitting "0b2" on 'b' gives minor
                // 0 and beta 2.
                if (nameParts[1].Contains("b"))
                {
                    var betabits = nameParts[1].Split('b');
                    MinorVersion = short.Parse(betabits[0]);
                    BetaVersion = short.Parse(betabits[1]);
                }
                else if (nameParts[2].Contains("b"))
                {
                    // starts x.x.xb
                    MinorVersion = short.Parse(nameParts[1]);
                    // For "3.6.4b1", minor comes from "6", and splitting "4b1" gives patch 4 and
                    // beta 1.
                    var betabits = nameParts[2].Split('b');
                    PatchVersion = short.Parse(betabits[0]);
                    BetaVersion = short.Parse(betabits[1]);
                }
            }
            else if (ReleaseCandidate)
            {
                // For "4.0rc1", splitting "0rc1" on "rc" gives minor 0 and candidate 1; a bare
                // trailing "rc" leaves one piece, so the candidate number stays 0.
                var candidateBits = nameParts[1].Split(new[] { "rc" }, StringSplitOptions.RemoveEmptyEntries);
                MinorVersion = short.Parse(candidateBits[0]);
                if (candidateBits.Length > 1) ReleaseCandidateVersion = short.Parse(candidateBits[1]);
            }
            else if (ExtendedSupportRelease)
            {
                // For "10.0esr" the suffix is stripped from the minor part, giving minor 0; for
                // "10.0.2esr" it is stripped from the patch part, giving patch 2.
                MinorVersion = short.Parse(nameParts[1].Replace("esr", string.Empty)); 
                if (nameParts.Length > 2) PatchVersion = short.Parse(nameParts[2].Replace("esr", string.Empty));
            }
            else
            {
                MinorVersion = short.Parse(nameParts[1]);
                // A two-part name like "5.0" leaves PatchVersion at 0.
                if (nameParts.Length > 2) PatchVersion = short.Parse(nameParts[2]);
            }
        }
        #endregion

        #region Properties

        public string VersionName { get; private set; }
        public string DownloadUrl { get; private set; }
        public bool ExtendedSupportRelease { get; private set; }
        public bool Beta { get; private set; }
        public bool ReleaseCandidate { get; private set; }
        public int MajorVersion { get; private set; }
        public int MinorVersion { get; private set; }
        public int PatchVersion { get; private set; }
        public int BetaVersion { get; private set; }
        public int ReleaseCandidateVersion { get; private set; }
        #endregion

        #region Methods

        public string GetFullDownloadUrl(FirefoxVersionPlatform platform)
        {
            string platformFolder;
            switch (platform)
            {
                case FirefoxVersionPlatform.Win32:
                    platformFolder = "win32";
                    break;
                default:
                    throw new NotSupportedException();
            }
            // The pieces are joined with no added separator, so DownloadUrl must already be a
            // host-relative path ending in a slash. For example, "/pub/firefox/releases/5.0/"
            // yields that path followed by "win32/en-US/Firefox Setup 5.0.exe".
            return DownloadBaseHost + DownloadUrl + platformFolder + @"/" + Localization + @"/" + GetFilename();
        }

        public string GetFilename()
        {
            return @"Firefox Setup " + VersionName + ".exe";
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return VersionName;
        }

        /// <summary>
        /// Equality goes through the comparer, so two names that parse to the same numbers and
        /// flags count as equal; the hash code comes from those numbers and flags to match.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Anything that is not a FirefoxVersion, null included, is unequal.
            if (!(obj is FirefoxVersion)) return false;
            return new FirefoxVersionComparer().Compare(this, (FirefoxVersion)obj) == 0;
        }
        public override int GetHashCode()
        {
            return new { ExtendedSupportRelease, Beta, ReleaseCandidate, MajorVersion, MinorVersion, PatchVersion, BetaVersion, ReleaseCandidateVersion }.GetHashCode();
        }
        public static bool operator ==(FirefoxVersion lhs, FirefoxVersion rhs)
        {
            return new FirefoxVersionComparer().Compare(lhs, rhs) == 0;
        }
        public static bool operator !=(FirefoxVersion lhs, FirefoxVersion rhs)
        {
            return !(lhs == rhs);
        }

        #endregion   
    }
}
