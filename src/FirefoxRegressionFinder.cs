using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Diagnostics;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FirefoxRegressionFinder
{
    public partial class FirefoxRegressionFinder : Form
    {
        #region Fields

        /// <summary>
        /// Holds verisons for selection in user inputs.
        /// </summary>
        List<FirefoxVersion> _selectableFirefoxVersions;

        #endregion

        #region Constructors

        public FirefoxRegressionFinder()
        {
            InitializeComponent();

            // use these comparers, flattern and sort versions.
            IEnumerable<FirefoxVersion> versions = ReleaseVersionProvider.ListVersions();
            var versionComparer = new FirefoxVersionComparer();
            // ESR builds and majors 4 and below are left out of both the combos and every pick the
            // search makes.
            _selectableFirefoxVersions = versions
                .Where(x => !x.ExtendedSupportRelease && x.MajorVersion > 4)
                .OrderBy(x => x, versionComparer)
                .ToList();

            // Items are added already sorted by the comparer; ComboBox sorting would order by
            // ToString text instead.
            startVersionCombo.Sorted = false;
            startVersionCombo.Items.AddRange(_selectableFirefoxVersions.Cast<object>().ToArray());
            toVersionCombo.Items.AddRange(_selectableFirefoxVersions.Cast<object>().ToArray());
            startVersionCombo.SelectedIndex = 0;
            toVersionCombo.SelectedIndex = toVersionCombo.Items.Count - 1;
        }

        #endregion

        #region Event Handlers

        private async void startButton_Click(object sender, EventArgs e)
        {
            var progress = new ProgressForm();
            KillRunningFirefoxProcesses();
            await InstallAndRunFirefoxs(this.SelectedStartVersion, this.SelectedEndVersion, progress);
            // Silent here because the session has already ended and the user was asked once before
            // it began.
            KillRunningFirefoxProcesses(true);
        }

        /// <summary>
        /// Kills every process named firefox, including ones the user started; failures such as a
        /// process that already exited are ignored.
        /// </summary>
        private void KillRunningFirefoxProcesses(bool silent = false)
        {
            var running = Process.GetProcessesByName("firefox");

            if (!silent && running.Any())
                MessageBox.Show(this, "Existing firefox processes detected - Click Ok to end them.");
            foreach (var process in running)
                try
                {
                    process.Kill();
                }
                catch { }
        }

        private FirefoxVersion SelectedStartVersion
        {
            get
            {
                if (startVersionCombo.SelectedIndex == -1) return FirefoxVersion.Null;
                return (FirefoxVersion)startVersionCombo.Items[startVersionCombo.SelectedIndex];
            }
        }

        private FirefoxVersion SelectedEndVersion
        {
            get
            {
                if (toVersionCombo.SelectedIndex == -1) return FirefoxVersion.Null;
                // Reads from startVersionCombo with the To index, relying on both combos holding
                // the same items in the same order.
                return (FirefoxVersion)startVersionCombo.Items[toVersionCombo.SelectedIndex];
            }
        }

        /// <summary>
        /// Bisects between a known good version (currentVersion) and a known bad one (endVersion),
        /// asking the user after each run.
        /// </summary>
        private async Task InstallAndRunFirefoxs(FirefoxVersion selectedStartVersion, FirefoxVersion selectedEndVersion, IProgress<string> progress)
        {
            try
            {
                this.Enabled = false;
                var currentVersion = selectedStartVersion;
                var endVersion = selectedEndVersion;
                // download and install first version
                var provider = new ReleaseVersionProvider(Path.GetTempPath());
                var installFolder = await provider.InstallAsync(currentVersion, progress);
                // A version that fails to install is removed from the candidates and the next
                // higher one is tried, until the To version itself fails.
                while (installFolder == null)
                {
                    if (currentVersion.Equals(endVersion))
                    {
                        MessageBox.Show(this, "Wasn't able selected Firefox version in range.");
                        return;
                    }

                    var oldVersion = currentVersion;
                    currentVersion = FirefoxVersionPicker.Next(_selectableFirefoxVersions, currentVersion);
                    // Removed only after Next has run, because Next needs the old version in the
                    // list to find its successor.
                    _selectableFirefoxVersions.Remove(oldVersion); // give up on this version!
                    installFolder = await provider.InstallAsync(currentVersion, progress);
                }

                FirefoxVersion result = FirefoxVersion.Null;
                var nextVersion = currentVersion;
                while (true)
                {

                    MessageBox.Show(this, string.Format("About to run Firefox version {0} - (with file/url if specified) - Test if regression exists in this version of firefox.", nextVersion.VersionName));
                    KillRunningFirefoxProcesses(true);
                    ReleaseVersionProvider.RunFirefox(Path.Combine(installFolder, "firefox.exe"), this.urlOrFiletextBox.Text);
                    this.Activate();
                    this.BringToFront();

                    var res = MessageBox.Show(this, "Did this version of firefox show the regression? (Press Cancel to Retry with current version or exit testing session)", "Regression Seen?", MessageBoxButtons.YesNoCancel);

                    if (res == System.Windows.Forms.DialogResult.Yes)
                    {
                        // this version has the regression - remove this and above from consideration for next middle

                        // first though, check the slections the use made where valid.
                        if (nextVersion.Equals(selectedStartVersion))
                        {
                            // yikes, the first version the user selected has the regression! try another version.
                            MessageBox.Show(this, string.Format("Your selected From version {0} already contains the regression. Please pick an earlier From version.", selectedStartVersion.VersionName));
                            return;
                        }

                        // the tested version has the regression now we test up to nextVersion ( new end)
                        endVersion = nextVersion; // new end set from middle.
                        nextVersion = FirefoxVersionPicker.Middle(this._selectableFirefoxVersions, currentVersion, endVersion);
                        // Null or end means nothing untested remains between the last good and the
                        // newly bad version.
                        if (nextVersion == FirefoxVersion.Null || nextVersion == endVersion)
                        {
                            // seen all we can see!    
                            result = endVersion; // end version is the first seen regression
                            break;
                        }

                        // try the new version now 
                    }
                    else if (res == System.Windows.Forms.DialogResult.No)
                    {
                        // this version doesn't have the regression - remove this and below from consideration for next middle
                        // first though, check the slections the use made where valid.
                        if (nextVersion.Equals(selectedEndVersion))
                        {
                            // yikes, the To version the user selected doesn't have the regression! try another version.
                            MessageBox.Show(string.Format("Your selected To version {0} does not contains the regression. Please pick an later To version.", selectedEndVersion.VersionName));
                            return;
                        }

                        currentVersion = nextVersion;
                        // the curent version doesn't have the regression now we test from it up to the end version
                        nextVersion = FirefoxVersionPicker.Middle(this._selectableFirefoxVersions, currentVersion, endVersion);
                        // Middle can return end itself; that only needs testing when end is still
                        // the unconfirmed To version the user picked.
                        if (nextVersion == FirefoxVersion.Null || (nextVersion == endVersion && !nextVersion.Equals(selectedEndVersion)))
                        {
                            // seen all we can see!    
                            result = endVersion; // end version is the first seen regression
                            break;
                        }

                        // try the new version now 
                    }
                    else
                    {
                        // no, they didn't know what to do
                        var retryRes = MessageBox.Show(this, "Do you want to Retry current version ", "Retry or Cancel?", MessageBoxButtons.RetryCancel);
                        // Retry falls through and reinstalls the same nextVersion, since neither
                        // bound changed.
                        if (retryRes != System.Windows.Forms.DialogResult.Retry) return;
                    }

                    // A version that fails to install here ends the session.
                    installFolder = await provider.InstallAsync(nextVersion, progress);
                    if (installFolder == null)
                    {
                        MessageBox.Show(this, string.Format("Wasn't able to install Firefox version {0}.", nextVersion.VersionName));
                        return;
                    }
                }

                MessageBox.Show(this, string.Format("Regression found at firefox verison {0}", result), "Result.");
            }
            finally
            {
                // Runs on every exit, including the early returns for bad user selections.
                this.Enabled = true;
            }
        }

        private void CheckStartLessThanTo()
        {
            // Null compares equal to Null, so with no selection on either side the button stays
            // enabled.
            if (new FirefoxVersionComparer().Compare(this.SelectedStartVersion, this.SelectedEndVersion) > 0)
                startButton.Enabled = false;
            else
                startButton.Enabled = true;
        }

        private void startVersionCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckStartLessThanTo();
        }

        private void toVersionCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckStartLessThanTo();
        }

        private void browse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog fd = new OpenFileDialog())
            {
                if (DialogResult.OK == fd.ShowDialog())
                    this.urlOrFiletextBox.Text = fd.FileName;
            }
        }
        #endregion
    }
}
