/*
 * Parses the command line and runs one of its modes, returning an exit code. With Transform set,
 * it rewrites a log configuration file and returns the transformer's result at once. Otherwise
 * Project, if given, sets IsWebApp from the project's kind or file. Solution, if given, opens the
 * main window and blocks until it closes. The final exit code reports the project's kind.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

namespace AlviRel.Nuget.Galvovo
{
    static class Program
    {
        internal static bool IsWebApp = false;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            CommandLine cl = new CommandLine();
            if (!cl.Process(args))
            {
                return (int)ExitCode.Failure;
            }

            if (cl.GetSwitch("Transform").ExplicitlySet)
            {
                string codeXPath = cl["Transform", 0];
                string transformedXPath = cl["Output", 0];
                // Literal text with an unexpanded environment-variable placeholder, passed to the
                // transformer as the home-drive root.
                string fakeHomeDrive = "${environment:variable=HOME}\\LogFiles\\AlviRel";
                return (int)LogConfigTransformer.TransformLogConfig(codeXPath, fakeHomeDrive, transformedXPath);
            }
            else if (cl.GetSwitch("Project").ExplicitlySet)
            {
                if (VSProjectType.IsWebProject(cl["Project", 0], cl["Kind", 0]))
                {
                    IsWebApp = true;
                }
            }

            if (cl.GetSwitch("Solution").ExplicitlySet)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MainForm(new[] { cl["Solution", 0] }));
            }

            // With Project set, a web project gives 1 and any other gives -1. Without Project, the
            // result is Failure even after a Solution window ran normally.
            return cl.GetSwitch("Project").ExplicitlySet ? (IsWebApp ? (int)ExitCode.AzureWeb : (int)ExitCode.AzureMsi): (int)ExitCode.Failure;
        }
    }

    public enum ExitCode : int
    {
        AzureMsi = -1,
        Success = 0,
        AzureWeb = 1,
        
        /// <summary>
        /// Indicates failure that we cant recover from (bad command line etc). 
        /// </summary>
        Failure = 0x7fffffff,
    }
}
