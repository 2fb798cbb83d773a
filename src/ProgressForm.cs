/*
 * Shows a small borderless, always-on-top window whose text follows the latest string passed to
 * Report.
 */
using System;
using System.Windows.Forms;

namespace FirefoxRegressionFinder
{
    public class ProgressForm : Form, IProgress<string>
    {
        #region Fields

        private Label label = new Label();
        #endregion

        #region Constructors

        public ProgressForm()
        {
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.TopLevel = true;
            this.TopMost = true;
            this.Width = 200;
            this.Height = 50;
            label.Text = string.Empty;
            Controls.Add(label);
            // Showing the form at construction creates the window handle that the Invoke call in
            // Report needs.
            this.Show();
        }

        #endregion
        #region <Interface Methods>

        public void Report(string value)
        {
            // Null or empty text hides the window; any other text shows it and sets both the label
            // and the caption.
            label.Invoke(new Action(() => { this.Visible = !string.IsNullOrEmpty(value); label.Text = this.Text = value; }));
        }

        #endregion
    }
}
