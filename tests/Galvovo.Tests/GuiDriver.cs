using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AlviRel.Agent.Galvovo;

namespace Galvovo.Tests
{
    /// <summary>
    /// Entry of this assembly when a window test runs Galvovo in a process of its own
    /// (Machine.RunWindow): "Galvovo.Tests.exe script port galvovo-arguments...". A WinForms timer
    /// on the window thread steps through the script, each step waiting for the condition the
    /// previous one yielded; then Galvovo's Main runs and ends the process. A failed step, or no end
    /// within 90 s, ends the process with exit code 2 and the reason on stderr.
    /// </summary>
    internal static class GuiDriver
    {
        [STAThread]
        public static int Main(string[] args)
        {
            int port = int.Parse(args[1]);
            IEnumerable<Func<bool>> script = args[0] == "wizard" ? WizardTests.Script(port) : BackendResolverTests.Script(port);
            IEnumerator<Func<bool>> steps = script.GetEnumerator();
            Func<bool> waitingFor = () => true;
            bool busy = false;

            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                if (busy || !waitingFor())
                {
                    return;
                }
                busy = true;
                try
                {
                    if (steps.MoveNext())
                    {
                        waitingFor = steps.Current;
                    }
                    else
                    {
                        timer.Stop();
                    }
                }
                catch (Exception exception)
                {
                    Fail(exception.ToString());
                }
                busy = false;
            };
            timer.Start();
            new Thread(() =>
            {
                Thread.Sleep(90000);
                Fail("The script did not end.");
            }) { IsBackground = true }.Start();

            Program.Main(args.Skip(2).ToArray());
            return 0;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The open window of the given type, or null.
        /// </summary>
        public static T Window<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        }

        /// <summary>
        /// Clicks the button of a message box that is open on top of the given window.
        /// </summary>
        public static bool AnswerMessageBox(Form owner, string buttonText)
        {
            Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != owner && f.Visible);
            Button button = box == null ? null : box.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == buttonText);
            if (button == null)
            {
                return false;
            }
            button.PerformClick();
            return true;
        }

        /// <summary>
        /// Clicks later, from the message loop, for a click that opens a modal window.
        /// </summary>
        public static void ClickLater(Button button)
        {
            button.BeginInvoke(new Action(button.PerformClick));
        }

        private static void Fail(string reason)
        {
            Console.Error.WriteLine(reason);
            Console.Error.Flush();
            Environment.Exit(2);
        }
    }
}
