/*
 * Orders Firefox versions by major number first. Within one major, betas come before release
 * candidates, then plain releases, then ESRs. After that it orders by minor, then patch, then the
 * beta or candidate number.
 */
using System;
using System.Collections.Generic;

namespace FirefoxRegressionFinder
{
    public class FirefoxVersionComparer : IComparer<FirefoxVersion>
    {
        public int Compare(FirefoxVersion x, FirefoxVersion y)
        {
            // Two identical names, including the two null names of FirefoxVersion.Null, are equal
            // before any field is read.
            if (x.VersionName == y.VersionName) return 0;
            if (x.ExtendedSupportRelease == y.ExtendedSupportRelease
                && x.Beta == y.Beta
                && x.ReleaseCandidate == y.ReleaseCandidate
                && x.MajorVersion == y.MajorVersion
                && x.MinorVersion == y.MinorVersion
                && x.PatchVersion == y.PatchVersion
                && x.BetaVersion == y.BetaVersion
                && x.ReleaseCandidateVersion == y.ReleaseCandidateVersion) return 0;

            if (x.MajorVersion > y.MajorVersion) return 1;
            if (x.MajorVersion < y.MajorVersion) return -1;

            // Release type outranks the minor number: "5.1b1" sorts before "5.0" because the beta
            // check runs before the minor numbers are compared.
            if (x.Beta && !y.Beta) return -1;
            if (y.Beta && !x.Beta) return 1;

            if (x.ReleaseCandidate && !y.ReleaseCandidate) return -1;
            if (y.ReleaseCandidate && !x.ReleaseCandidate) return 1;

            if (x.ExtendedSupportRelease && !y.ExtendedSupportRelease) return 1;
            if (y.ExtendedSupportRelease && !x.ExtendedSupportRelease) return -1;

            if (x.MinorVersion > y.MinorVersion) return 1;
            if (y.MinorVersion > x.MinorVersion) return -1;

            if (x.PatchVersion > y.PatchVersion) return 1;
            if (y.PatchVersion > x.PatchVersion) return -1;

            // By this point both sides have the same flags, so checking only x is enough.
            if (x.Beta)
            {
                if (x.BetaVersion > y.BetaVersion) return 1;
                if (y.BetaVersion > x.BetaVersion) return -1;
            }

            if (x.ReleaseCandidate)
            {
                if (x.ReleaseCandidateVersion > y.ReleaseCandidateVersion) return 1;
                if (y.ReleaseCandidateVersion > x.ReleaseCandidateVersion) return -1;
            }

            throw new ArgumentException("x , y");
        }
    }
}
