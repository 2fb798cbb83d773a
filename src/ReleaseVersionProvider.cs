using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace FirefoxRegressionFinder
{
    /// <summary>
    /// Lists the releases on the release server, and downloads, installs and runs them.
    /// </summary>
    public class ReleaseVersionProvider
    {
        #region Fields

        /// <summary>
        /// Folder under which installers are downloaded and releases installed.
        /// </summary>
        private readonly string _folder;

        #endregion

        #region Constructors

        public ReleaseVersionProvider(string folder)
        {
            _folder = folder;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Reads the release folder listing, one link a folder whose text is its name and a "/";
        /// folder names that are no release, such as "latest/", are left out.
        /// </summary>
        public static IEnumerable<FirefoxVersion> ListVersions()
        {
            string listing;
            using (var client = new WebClient())
                listing = client.DownloadString(FirefoxVersion.DownloadBaseUrl);

            var versions = new List<FirefoxVersion>();
            foreach (Match link in Regex.Matches(listing, @"<a [^>]*>([^<]+)/</a>"))
            {
                var name = link.Groups[1].Value;
                try
                {
                    versions.Add(new FirefoxVersion(name, FirefoxVersion.DownloadReleasesFolder + name + "/"));
                }
                catch { } // not a release name
            }
            return versions;
        }

        /// <summary>
        /// Starts firefox.exe on the url or file, or on nothing when it is blank, without waiting.
        /// </summary>
        public static void RunFirefox(string firefoxPath, string urlOrFile)
        {
            Process.Start(firefoxPath, string.IsNullOrWhiteSpace(urlOrFile) ? string.Empty : "\"" + urlOrFile + "\"");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Downloads the version's installer and runs it silently into a folder of its own; returns
        /// that folder, or null when the download or the install fails.
        /// </summary>
        public async Task<string> InstallAsync(FirefoxVersion version, IProgress<string> progress)
        {
            var installer = Path.Combine(_folder, version.GetFilename());
            var installFolder = Path.Combine(_folder, "firefox-" + version.VersionName);
            var ini = installFolder + ".ini";
            try
            {
                progress.Report("Downloading Firefox " + version.VersionName);
                // No time limit: a full installer can take longer than HttpClient's default 100 s.
                using (var client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan })
                using (var response = await client.GetAsync(version.GetFullDownloadUrl(FirefoxVersionPlatform.Win32)))
                {
                    response.EnsureSuccessStatusCode();
                    File.WriteAllBytes(installer, await response.Content.ReadAsByteArrayAsync());
                }

                progress.Report("Installing Firefox " + version.VersionName);
                File.WriteAllText(ini, "[Install]\r\nInstallDirectoryPath=" + installFolder + "\r\n");
                // Shell execute, so that on Windows the installer raises its own elevation prompt.
                using (var process = Process.Start(new ProcessStartInfo(installer, "/INI=\"" + ini + "\"") { UseShellExecute = true }))
                    await Task.Run(() => process.WaitForExit());

                return File.Exists(Path.Combine(installFolder, "firefox.exe")) ? installFolder : null;
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (Win32Exception)
            {
                return null; // the installer would not start, or elevation was refused
            }
            finally
            {
                progress.Report(string.Empty);
            }
        }

        #endregion
    }
}
