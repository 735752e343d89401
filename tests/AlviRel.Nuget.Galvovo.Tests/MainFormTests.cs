using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using ControllerStub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlviRel.Nuget.Galvovo.Tests
{
    /// <summary>
    /// Drives "-Solution" under Xvfb: a WinForms timer on the window's thread steps through a
    /// script, each step waiting for the condition the previous one yielded. After a failure it
    /// closes the open windows, the top one first.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// A new name per test instance, so each test's config file is its own and a test that
        /// writes none starts without one.
        /// </summary>
        private readonly string _solution = "Solution" + Guid.NewGuid().ToString("N");

        private string ConfigFile
        {
            get { return Path.Combine(Path.GetTempPath(), "AlviRel", _solution + "_UserConfig.xml"); }
        }

        public void Dispose()
        {
            File.Delete(ConfigFile);
        }

        [Fact]
        public void ApplyRestoresSettingsTestsTheConnectionAndSavesAsInstalled()
        {
            int port = FreePort();
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
            // InstallationAborted starts as true so the test can see a successful Apply save it as
            // false.
            new XDocument(new XElement("Config",
                new XElement("ControllerHost", "127.0.0.1"), new XElement("ControllerPort", port),
                new XElement("AccountName", "acme"), new XElement("AccountKey", "wrong-key"),
                new XElement("AppName", "Shop"), new XElement("SSLEnabled", false),
                new XElement("InstallationAborted", true), new XElement("IsWebApp", false))).Save(ConfigFile);

            using (var controller = new ControllerServer(port, "acme", "key-1"))
            {
                RunWindow(Script);
                var calls = controller.Received;
                // There is one applications call per Apply, and the second one carries the
                // corrected key.
                Assert.Equal(2, calls.Count);
                Assert.All(calls, c => Assert.Equal("/controller/rest/applications", c.Path));
                Assert.Equal("ralbevel-agent@acme", calls[1].User);
                Assert.Equal("key-1", calls[1].Password);
            }
            Assert.Equal("false", Saved("InstallationAborted"));
            Assert.Equal("key-1", Saved("AccountKey"));

            IEnumerable<Func<bool>> Script(MainForm form)
            {
                Assert.Equal("127.0.0.1", Find<TextBox>(form, "txtBoxControllerHost").Text);
                Assert.Equal("Shop", Find<TextBox>(form, "txtBoxAppName").Text);
                var apply = Find<Button>(form, "btnApply");
                apply.PerformClick();
                // The next statements run at a later tick, once the button reads enabled, so the
                // status is read after Apply has settled.
                yield return () => apply.Enabled;
                Assert.Contains("401", Status(form));
                Assert.True(form.Visible);

                Find<TextBox>(form, "txtBoxKey").Text = "key-1";
                apply.PerformClick();
                // Disposing the window lets Main return and RunWindow finish.
                yield return () => form.IsDisposed;
            }
        }

        [Fact]
        public void SslSwapsPortsEmptyFieldsAreNamedAndEscapeSavesAsAborted()
        {
            RunWindow(Script);
            Assert.Equal("true", Saved("InstallationAborted"));
            Assert.Equal(_solution, Saved("AppName"));

            IEnumerable<Func<bool>> Script(MainForm form)
            {
                var port = Find<TextBox>(form, "txtBoxControllerPort");
                var ssl = Find<CheckBox>(form, "checkBoxSsl");
                // SSL swaps the default ports 80 and 443 both ways, but a port the user typed is
                // left as it is.
                Assert.Equal("80", port.Text);
                ssl.Checked = true;
                Assert.Equal("443", port.Text);
                ssl.Checked = false;
                Assert.Equal("80", port.Text);
                port.Text = "8090";
                ssl.Checked = true;
                Assert.Equal("8090", port.Text);

                // Posted with BeginInvoke so the message box that Apply opens runs its modal loop
                // after this tick, instead of blocking the script inside PerformClick.
                form.BeginInvoke(new Action(() => Find<Button>(form, "btnApply").PerformClick()));
                Form box = null;
                yield return () => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form)) != null;
                // The box's text is found among its private string fields by taking the first one
                // that holds the phrase.
                string message = box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                    .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box))
                    .First(s => s != null && s.Contains("cannot be empty"));
                Assert.Contains("'Controller Host', 'Account Name', 'Access Key' field(s)", message);
                box.Close();
                yield return () => Application.OpenForms.Count == 1;

                // ProcessCmdKey is protected, so Escape is fed to it by reflection.
                typeof(MainForm).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { new Message(), Keys.Escape });
                yield return () => form.IsDisposed;
            }
        }

        private string Saved(string name)
        {
            return XDocument.Load(ConfigFile).Root.Element(name).Value;
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        private static string Status(Form form)
        {
            // Tool strip items are not controls, so the label is looked up by key among the
            // strip's items.
            return Find<StatusStrip>(form, "statusStrip").Items["connectionStatusStripLabel"].Text;
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Mono's WindowsFormsSynchronizationContext posts to the thread that made the first
        /// control, so every window of the test run opens on that one thread.
        /// </summary>
        private static readonly BlockingCollection<Action> UiThread = StartUiThread();

        /// <summary>
        /// One background thread runs the queued actions in order for the whole test run and never
        /// keeps the process alive.
        /// </summary>
        private static BlockingCollection<Action> StartUiThread()
        {
            var queue = new BlockingCollection<Action>();
            var thread = new Thread(() =>
            {
                foreach (Action action in queue.GetConsumingEnumerable())
                {
                    action();
                }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return queue;
        }

        private void RunWindow(Func<MainForm, IEnumerable<Func<bool>>> script)
        {
            ExceptionDispatchInfo failure = null;
            var done = new ManualResetEventSlim();
            UiThread.Add(() =>
            {
                IEnumerator<Func<bool>> steps = null;
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                // Only the first exception is kept; later ones, such as those raised while windows
                // are being closed after it, are dropped.
                Action<Exception> fail = e => failure = failure ?? ExceptionDispatchInfo.Capture(e);
                // Exceptions in the window's own event handlers reach Application.ThreadException
                // rather than the timer's catch.
                ThreadExceptionEventHandler onThreadException = (sender, e) => fail(e.Exception);
                Application.ThreadException += onThreadException;
                timer.Tick += (sender, e) =>
                {
                    // Each tick after a failure closes the topmost open form, until MainForm is
                    // closed and Main returns.
                    if (failure != null)
                    {
                        Application.OpenForms[Application.OpenForms.Count - 1].Close();
                        return;
                    }
                    try
                    {
                        if (steps == null)
                        {
                            var form = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
                            if (form == null || !form.Visible)
                            {
                                return;
                            }
                            steps = script(form).GetEnumerator();
                        }
                        else if (!steps.Current())
                        {
                            return;
                        }
                        if (!steps.MoveNext())
                        {
                            timer.Stop();
                        }
                    }
                    catch (Exception ex)
                    {
                        fail(ex);
                    }
                };
                timer.Start();
                try
                {
                    ProgramRunner.Run("-Solution", _solution);
                }
                catch (Exception e)
                {
                    fail(e);
                }
                // Unhooked so that a later run's exceptions are not recorded in this run's
                // failure.
                timer.Dispose();
                Application.ThreadException -= onThreadException;
                done.Set();
            });
            // done is set only after Main returns, so a window that never closes fails the test
            // here.
            Assert.True(done.Wait(TimeSpan.FromSeconds(90)), "MainForm did not close");
            if (failure != null)
            {
                failure.Throw();
            }
        }
    }
}
