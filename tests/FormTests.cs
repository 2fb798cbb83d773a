/*
 * Drives the program's forms under Mono as a user would. A WinForms timer polls the visible open
 * windows every 100 ms and clicks the button that each test's answer function names, while the
 * action either blocks in a modal dialog or pumps messages itself. Message boxes are recognised by
 * Mono's internal form type, and their text is read from a private field. The tests share the temp
 * folder's firefox-runs.log and a process named firefox, so they must not run in parallel. The
 * bisect theory plays a whole session and checks the messages and the log lines it leaves behind.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FirefoxRegressionFinder.Tests
{
    /// <summary>
    /// The program's windows, driven as a user would; run under a display (xvfb-run -a). Mono's
    /// MessageBox and OpenFileDialog are forms in Application.OpenForms, answered by a timer.
    /// </summary>
    public class FormTests
    {
        /// <summary>
        /// Runs action while a timer clicks, in each visible window, the button that answer names.
        /// </summary>
        static void Answering(Func<Form, string> answer, Action action)
        {
            // This timer ticks on this thread's message loop, so it only fires while the action is
            // pumping messages, for example inside a modal dialog or Application.DoEvents.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // The open forms are copied first because a click can close a form and change
                    // the collection during the loop.
                    foreach (var window in Application.OpenForms.Cast<Form>().Where(x => x.Visible).ToArray())
                    {
                        var button = answer(window);
                        // Single requires exactly one button with that text in the window's own
                        // controls.
                        if (button != null) window.Controls.OfType<Button>().Single(x => x.Text == button).PerformClick();
                    }
                };
                timer.Start();
                // The action runs on this thread; disposing the timer after it returns stops the
                // clicking.
                action();
            }
        }

        static bool IsMessageBox(Form window)
        {
            // Only the type name is compared, and it matches Mono's internal message box form.
            return window.GetType().Name == "MessageBoxForm";
        }

        static string MessageText(Form box)
        {
            // The box's text is only reachable through this non-public instance field.
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            // The lookup is by Name among the form's direct children only, so a control nested
            // inside a container would not be found.
            return (T)form.Controls[name];
        }

        [Fact]
        public void StartWarnsWhenNotElevatedThenOpensTheWindow()
        {
            var seen = "";
            Answering(window =>
            {
                // The OK click happens on the same tick, so the warning is recorded once.
                if (IsMessageBox(window)) { seen += "warning "; return "OK"; }
                // Closing the window on its first tick means it is recorded only once.
                if (window is FirefoxRegressionFinder) { seen += "window"; window.Close(); }
                return null;
            }, () => typeof(FirefoxRegressionFinder).Assembly.GetType("FirefoxRegressionFinder.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));

            // The expected text follows whichever role the test runs in, so both outcomes are
            // covered.
            var elevated = new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            Assert.Equal(elevated ? "window" : "warning window", seen);
        }

        [Fact]
        public void ListsHoldTheReleasesInOrderAndStartNeedsFromNotAfterTo()
        {
            using (var form = new FirefoxRegressionFinder())
            {
                var from = Find<ComboBox>(form, "startVersionCombo");
                var to = Find<ComboBox>(form, "toVersionCombo");
                var start = Find<Button>(form, "startButton");

                // The combos are expected to leave out 4.0 and 31.0esr, which the server lists,
                // and to put 31.0b1 before 31.0.
                Assert.Equal("5.0 29.0 30.0 31.0b1 31.0 32.0 33.0 34.0 35.0", string.Join(" ", from.Items.Cast<object>()));
                Assert.Equal(from.Items.Cast<object>(), to.Items.Cast<object>());
                Assert.Equal("5.0 35.0", from.SelectedItem + " " + to.SelectedItem);

                // Index 3 is 31.0 and index 4 is 32.0, so From 32.0 after To 31.0 disables Start,
                // while From equal to To enables it.
                to.SelectedIndex = 3;
                from.SelectedIndex = 4;
                Assert.False(start.Enabled);
                from.SelectedIndex = 3;
                Assert.True(start.Enabled);
            }
        }

        [Fact]
        public void BrowsePutsThePickedFileInTheBox()
        {
            // Creating the file means the path picked in the dialog exists.
            var file = Path.GetTempFileName();
            using (var form = new FirefoxRegressionFinder())
            {
                form.Show();
                Answering(window =>
                {
                    if (window.Text != "Open") return null;
                    // The dialog's only DropDown-style combo box holds the typed file name.
                    window.Controls.OfType<ComboBox>().Single(x => x.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    return "Open";
                }, () => Find<Button>(form, "browse").PerformClick());

                Assert.Equal(file, Find<TextBox>(form, "urlOrFiletextBox").Text);
            }
        }

        /// <summary>
        /// A whole session from the Start button: a running process named firefox is reported and
        /// ended, the first question is answered Cancel, then retryAnswer, and each later one Yes
        /// when the release that the stand-in browser logged is firstBadMajor or later.
        /// </summary>
        [Theory]
        [InlineData("29.0", 33, "Retry", "30.0 30.0 32.0 34.0 33.0", "Regression found at firefox verison 33.0")]
        [InlineData("30.0", 30, "Retry", "30.0 30.0", "Your selected From version 30.0 already contains the regression. Please pick an earlier From version.")]
        [InlineData("30.0", 36, "Retry", "30.0 30.0 32.0 34.0 35.0", "Your selected To version 35.0 does not contains the regression. Please pick an later To version.")]
        [InlineData("30.0", 33, "Cancel", "30.0", "Do you want to Retry current version ")]
        [InlineData("5.0", 30, "Retry", "5.0 5.0 31.0 30.0", "Wasn't able to install Firefox version 29.0.")]
        public void StartBisectsToTheFirstBadRelease(string from, int firstBadMajor, string retryAnswer, string runs, string lastMessage)
        {
            const string url = "http://127.0.0.1/regression.html";
            // The installed firefox.exe writes this log in the parent of its own folder, so this
            // path expects installs directly under the temp folder.
            var log = Path.Combine(Path.GetTempPath(), "firefox-runs.log");
            // Deleting the log first means only this session's runs are compared.
            File.Delete(log);
            var sleeper = Path.Combine(Path.GetTempPath(), "firefox");
            // A copy of sleep named firefox stays up for 60 s; the check further down expects it
            // ended within 5 s.
            File.Copy("/bin/sleep", sleeper, true);
            var running = Process.Start(sleeper, "60");
            // With this context, continuations posted back to this thread run when DoEvents pumps
            // messages.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());

            var messages = new System.Collections.Generic.List<string>();
            int asked = 0;
            using (var form = new FirefoxRegressionFinder())
            {
                form.Show();
                // Selecting a fresh instance relies on the combo's items comparing equal to it.
                Find<ComboBox>(form, "startVersionCombo").SelectedItem = new FirefoxVersion(from);
                Find<ComboBox>(form, "toVersionCombo").SelectedItem = new FirefoxVersion("35.0");
                Find<TextBox>(form, "urlOrFiletextBox").Text = url;

                Answering(window =>
                {
                    if (!IsMessageBox(window)) return null;
                    if (window.Text == "Regression Seen?")
                    {
                        var ran = File.Exists(log) ? File.ReadAllLines(log) : new string[0];
                        // The question can show before that round's browser has logged its line,
                        // so the answer waits for a later tick.
                        if (ran.Length < messages.Count(x => x.StartsWith("About to run"))) return null; // not run yet
                        // Post-increment means only the very first question gets Cancel.
                        if (asked++ == 0) return "Cancel";
                        // For the first case, a last log line of "32.0 …" gives major 32, below
                        // 33, so No; "34.0 …" gives Yes.
                        return new FirefoxVersion(ran.Last().Split(' ')[0]).MajorVersion >= firstBadMajor ? "Yes" : "No";
                    }
                    messages.Add(MessageText(window));
                    return window.Text == "Retry or Cancel?" ? retryAnswer : "OK";
                }, () =>
                {
                    Find<Button>(form, "startButton").PerformClick();
                    var waited = Stopwatch.StartNew();
                    // The session counts as over once the form is enabled again; the loop gives up
                    // after two minutes.
                    while (!form.Enabled && waited.Elapsed < TimeSpan.FromMinutes(2))
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                });
            }

            Assert.True(running.WaitForExit(5000));
            Assert.StartsWith("Existing firefox processes detected", messages.First());
            Assert.Equal(lastMessage, messages.Last());
            Assert.Equal(runs.Split(' ').Select(x => x + " " + url), File.ReadAllLines(log));
        }
    }
}
