using System;
using System.Windows.Forms;
using System.Security.Principal;
using System.Net;

namespace FirefoxRegressionFinder
{
    /// <summary>
    /// Entry point.
    /// </summary>
    static class Program
    {

        #region Static Methods

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {

            // Only warns; the program still runs unelevated and each installer then raises its own
            // UAC prompt.
            if (!IsAdministrator())
                // why? - this is so that we don't have to show UAC dialogs everytime we install a firefox version.
                MessageBox.Show("Firefox Regression Finder is designed to run with elevated privileges, so each time it installs a Firefox version it doesn't show the UAC dialog.");

            // Adds TLS 1.2 to the enabled protocols for the HTTPS downloads without removing those
            // already enabled.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FirefoxRegressionFinder());
        }

        /// <summary>
        /// Checks whether the current user is in the Administrators role.
        /// </summary>
        public static bool IsAdministrator()
        {
            return (new WindowsPrincipal(WindowsIdentity.GetCurrent())).IsInRole(WindowsBuiltInRole.Administrator);
        }
        #endregion
    }
}
