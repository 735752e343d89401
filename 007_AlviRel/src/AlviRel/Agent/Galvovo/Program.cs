/*
 * Galvovo's entry point picks one of three modes from the command-line arguments: command-line
 * configuration, the backend resolver window, or the main configuration GUI. Main checks the modes
 * in that order and turns the outcome into the process exit code. The GUI path first checks for
 * administrator rights and third-party profiler settings. It then finishes any pending
 * configuration upgrade recorded in the registry, loads or recreates the agent configuration file,
 * and runs the main form. All three modes share one exception handler, which logs every error and
 * shows a message box only once a GUI mode has cleared isRunningInCommandLineMode.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlviRel.Agent.Conf;
using AlviRel.Agent.Galvovo.Registry;
using AlviRel.Agent.Galvovo.ConfigurationFileHandling;
using AlviRel.Agent.Galvovo.UI.Views;
using AlviRel.Agent.Galvovo.ViewModel;
using AlviRel.Common.Utilities;
using AlviRel.Infrastructure.Common.Logging;
using AlviRel.Infrastructure.Windows.Authentication;
using AlviRel.Log;
using AlviRel.Properties;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using AlviRel.Infrastructure.Common;


namespace AlviRel.Agent.Galvovo
{
    static class Program
    {
        /// <summary>
        /// Backing field for Logger, created on first use rather than at type load.
        /// </summary>
        static private AlviRel.Infrastructure.Common.Logging.Logger _logger;
        static private AlviRel.Infrastructure.Common.Logging.Logger Logger
        {
            get
            {
                return _logger ?? (_logger = new AlviRel.Infrastructure.Common.Logging.Logger("AlviRel.Galvovo.AgentConfiguration", "CommandLineConfiguration"));
            }
        }

        /// <summary>
        /// Starts true so errors raised before a GUI mode begins are only logged;
        /// ExecuteBackendResolver and ExecuteGUIBasedGalvovo set it to false so later errors also
        /// reach the user in a message box.
        /// </summary>
        private static bool isRunningInCommandLineMode = true;

        [STAThread]
        internal static void Main(string[] args)
        {
            // The log manager resolver is registered before the first log call, which is the
            // starting message a few lines below.
            LogManager.SetLogManagerResolver(()=>NLogLogger.CreateNLogManager(Path.Combine(InstallationInformation.InstallationPath, "AlviRelAgentLog.config")));
            var exitCode = ExitCode.Success;

            // Handlers are hooked before any mode runs so that failures in every mode go through
            // HandleUnhandledException.
            SetupGlobalExceptionHandling();
            Logger.LogInformation("Galvovo is starting.");

            try
            {
                // Command-line mode takes priority: if the arguments qualify for it, the backend
                // resolver and GUI checks are never reached.
                if (IsCommanlineExecutionRequired(args))
                {
                    // Only this path can yield Error without an exception; the GUI path ends with
                    // Success even when it returns early on a missing right or a declined dialog.
                    if (!ExecuteCommandLineBasedGalvovo(args))
                        exitCode = ExitCode.Error;
                }
                else if (IsBackendResolverExecutionRequired(args))
                    ExecuteBackendResolver();
                else
                    ExecuteGUIBasedGalvovo(args);
               
            }
            catch (Exception exception)
            {
                // Exceptions rethrown from the GUI path, such as non-XML load failures, end up
                // here, are logged, and set the Error exit code.
                HandleUnhandledException(exception);
                exitCode = ExitCode.Error;
            }

            // Environment.Exit ends the process with the chosen code even if other foreground
            // threads are still running.
            Environment.Exit((int)exitCode);
        }

        private static void SetupGlobalExceptionHandling()
        {
            Application.ThreadException += Application_ThreadException;
            // CatchException routes UI-thread exceptions to Application_ThreadException instead of
            // the default WinForms error dialog; WinForms requires this call before any window is
            // created, which holds because it runs before every mode.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            // Catches exceptions from threads outside the WinForms message loop; the process still
            // terminates after this handler returns.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        private static bool IsCommanlineExecutionRequired(string[] args)
        {
            return CommandLineAgentConfigurationHandler.IsProvidingValidArgumentsForCommandLineExecution(args);
        }

        private static bool IsBackendResolverExecutionRequired(string[] args)
        {
            return BackendResolverViewModel.IsProvidingValidArgumentsForLoadingBackendResolver(args);
        }

        private static bool ExecuteCommandLineBasedGalvovo(string[] args)
        {
            // The command-line path builds the same loader and view model as the GUI path but uses
            // a different client type name and hands both to the handler.
            var configurationLoader = new ConfigurationLoader(null);
            var viewModelAgentConfiguration = new AgentConfigurationViewModel(configurationLoader, Resources.CommandLineAgentConfigurationHandler_AgentViewModelClientTypeName);
            var commandLineAgentConfigurationHandler = new CommandLineAgentConfigurationHandler(configurationLoader, viewModelAgentConfiguration);
            return commandLineAgentConfigurationHandler.ExecuteCommandLineBasedConfiguration(args);
        }

        private static void ExecuteBackendResolver()
        {
            // Cleared before the form exists so that errors during the resolver window are shown
            // to the user.
            isRunningInCommandLineMode = false;
            InitializeWinFormApplicationSettings();
            Application.Run(new BackendResolverForm());
        }

        private static void ExecuteGUIBasedGalvovo(string[] commandLineAguments)
        {
            var configurationLoader = new ConfigurationLoader(null);
            isRunningInCommandLineMode = false;

            // Getting The View Model of this Form 
            var agentConfigurationViewModel = new AgentConfigurationViewModel(configurationLoader, Resources.AgentConfiguration_ViewModelClientTypeName);
            // The view model sees the raw arguments before any rights check, so its initialization
            // runs even when the form is never shown.
            agentConfigurationViewModel.Initialize(commandLineAguments);

            // These WinForms settings must be applied before the first window, including the
            // message boxes below, is created.
            InitializeWinFormApplicationSettings();
            // Either check can end the GUI path: a non-administrator is told so and the method
            // returns, and Cancel in the profiler prompt returns too; in both cases Main exits
            // with Success.
            if (IsHavingAdministrativeRights() && !Is3rdPartyProfilerInstalled(agentConfigurationViewModel))
            {
                // The form is built before the upgrade dialogs so it can own most of the message
                // boxes shown below.
                GalvovoMainForm galvovoMainForm = new GalvovoMainForm(agentConfigurationViewModel);

                if (WindowsRegistryConfigurationHandling.NeedConfigUpgrade())
                {
                    // An existing configuration means nothing needs migrating, so the upgrade is
                    // marked done without running it.
                    if (configurationLoader.AgentConfigurationExists())
                    {
                        WindowsRegistryConfigurationHandling.SetConfigUpgradeStatus(WindowsRegistryConfigurationHandling.ConfigUpgradeStatus.CompleteWithNoUpgrade);
                    }
                    else
                    {
                        List<string> foldersToCleanup = new List<string>();
                        // UpgradeConfiguration fills foldersToCleanup with leftover old
                        // configuration folders; the -NoMigration argument is passed through as a
                        // flag.
                        ExtendedOperationResult result = AppConfigManager.UpgradeConfiguration(configurationLoader, agentConfigurationViewModel.IISItemModel, 
                            ref foldersToCleanup, CommandLineArgumentHandler.HasArgument(commandLineAguments, "-NoMigration"));
                        if (result.Success && foldersToCleanup.Count > 0)
                        {
                            DialogResult wipeClean = MessageBox.Show(Resources.AppConfigManager_DeleteOldConfigDialogBody,
                                Resources.AppConfigManager_UpgradeConfigurationTitle,
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning);
                            // The cleanup result is merged into the upgrade result, so a failed
                            // cleanup can change the Success test below; answering No still calls
                            // CleanOldConfig, with false.
                            result.AddResult(AppConfigManager.CleanOldConfig(foldersToCleanup, wipeClean == DialogResult.Yes));
                        }

                        if (result.Success)
                        {
                            if (result.Warnings.Count > 0)
                            {
                                // Only the first warning is shown, however many the upgrade
                                // collected.
                                MessageBox.Show(galvovoMainForm, string.Format(Resources.AppConfigManager_UpgradeConfigurationSuccessWithWarningDialog, result.Warnings[0]),
                                    Resources.AppConfigManager_UpgradeConfigurationTitle,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                            }
                            else
                            {
                                MessageBox.Show(galvovoMainForm, Resources.AppConfigManager_UpgradeConfigurationSuccessDialog,
                                    Resources.AppConfigManager_UpgradeConfigurationTitle,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                            }

                            WindowsRegistryConfigurationHandling.SetConfigUpgradeStatus(WindowsRegistryConfigurationHandling.ConfigUpgradeStatus.Complete);
                        }
                        else
                        {
                            MessageBox.Show(galvovoMainForm, Resources.AppConfigManager_UpgradeConfigurationFailureDialog,
                                Resources.AppConfigManager_UpgradeConfigurationTitle,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            WindowsRegistryConfigurationHandling.SetConfigUpgradeStatus(WindowsRegistryConfigurationHandling.ConfigUpgradeStatus.Failed);
                        }
                    }
                }
                else if (WindowsRegistryConfigurationHandling.CheckConfigUpgradeStatus(WindowsRegistryConfigurationHandling.ConfigUpgradeStatus.SuccessNoDelete))
                {
                    // A previous upgrade left old folders in place; the user is asked again
                    // whether to delete them, and the folders are searched for afresh rather than
                    // taken from a stored list.
                    if (MessageBox.Show(Resources.AppConfigManager_DeleteOldConfigDialogBody,
                            Resources.AppConfigManager_UpgradeConfigurationTitle,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        if (AppConfigManager.CleanOldConfig(AppConfigManager.FindOldConfigs(agentConfigurationViewModel.IISItemModel), true).Success)
                        {
                            MessageBox.Show(galvovoMainForm, Resources.AppConfigManager_UpgradeConfigurationSuccessDialog,
                                Resources.AppConfigManager_UpgradeConfigurationTitle,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                            WindowsRegistryConfigurationHandling.SetConfigUpgradeStatus(WindowsRegistryConfigurationHandling.ConfigUpgradeStatus.Complete);
                        }
                        else
                        {
                            MessageBox.Show(galvovoMainForm, Resources.AppConfigManager_UpgradeConfigurationFailureDialog,
                                Resources.AppConfigManager_UpgradeConfigurationTitle, MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            WindowsRegistryConfigurationHandling.SetConfigUpgradeStatus(WindowsRegistryConfigurationHandling.ConfigUpgradeStatus.Failed);
                        }
                    }
                    else
                    {
                        // Declining the deletion still records Complete, so the old folders stay
                        // on disk.
                        MessageBox.Show(galvovoMainForm, Resources.AppConfigManager_UpgradeConfigurationSuccessDialog,
                            Resources.AppConfigManager_UpgradeConfigurationTitle,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                        WindowsRegistryConfigurationHandling.SetConfigUpgradeStatus(WindowsRegistryConfigurationHandling.ConfigUpgradeStatus.Complete);
                    }
                }
                else if (WindowsRegistryConfigurationHandling.CheckConfigUpgradeStatus(WindowsRegistryConfigurationHandling.ConfigUpgradeStatus.SuccessWithDelete))
                {
                    MessageBox.Show(galvovoMainForm, Resources.AppConfigManager_UpgradeConfigurationSuccessDialog,
                        Resources.AppConfigManager_UpgradeConfigurationTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    WindowsRegistryConfigurationHandling.SetConfigUpgradeStatus(WindowsRegistryConfigurationHandling.ConfigUpgradeStatus.Complete);
                }

                // Runs after the upgrade block because the upgrade may have created the
                // configuration file this check looks for.
                if (!(configurationLoader.AgentConfigurationExists()))
                {
                    agentConfigurationViewModel.InitializeConfigurationFile();
                }
                else
                {
                    try
                    {
                        agentConfigurationViewModel.LoadConfigurationFile();
                        // A configuration that lists applications is treated as unsupported; the
                        // dialog defaults to No, and No returns without running the form.
                        if (agentConfigurationViewModel.ConfigurationFile.Controller.ApplicationsSpecified)
                        {
                            if (MessageBox.Show(Resources.AppConfigManager_UnsupportedMultiAppConfigDialogMessage, Resources.AppConfigManager_UnsupportedMultiAppConfigDialogTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                agentConfigurationViewModel.InitializeConfigurationFile();
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Only the inner exception is inspected: XML syntax or schema errors let
                        // the user replace the file with a fresh one, while anything else,
                        // including a top-level XmlException, is rethrown to Main.
                        if (e.InnerException is XmlException || e.InnerException is XmlSchemaValidationException)
                        {
                            if (MessageBox.Show(Resources.AppConfigManager_InvalidConfigDialogMessage, Resources.AppConfigManager_InvalidConfigDialogTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                agentConfigurationViewModel.InitializeConfigurationFile();
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                // Reached only when a configuration was loaded or recreated; Run blocks until the
                // main form closes.
                Application.Run(galvovoMainForm);
            }
        }

        /// <summary>
        /// Returns true only when the user cancels: Yes removes all third-party profiler settings
        /// and continues, and No continues with the settings left in place.
        /// </summary>
        private static bool Is3rdPartyProfilerInstalled(AgentConfigurationViewModel agentConfigurationViewModel)
        {

            ExtendedOperationResult result;
            bool gestopt = false;

            result = agentConfigurationViewModel.CheckFor3rdPartyProfilers();
            // The result converts to false when profilers were found; its Errors then hold one
            // entry per finding.
            if(!((bool)result))
            {
                // The message is the fixed header followed by each error on its own line.
                StringBuilder messageText = new StringBuilder(Resources.Program_CheckFor3rdPartyProfilersMessageTextPart);
                messageText.AppendLine();
                foreach(string s in result.Errors)
                {
                    messageText.AppendLine(s);
                }
                // Yes is the default button, so pressing Enter removes the profiler settings.
                DialogResult choosen = MessageBox.Show(messageText.ToString(), Resources.Program_CheckFor3rdPartyProfilersMessageCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                switch (choosen)
                {
                    case DialogResult.Yes: agentConfigurationViewModel.RemoveAllThirdPartyProfilerSettings();
                                                break;
                    case DialogResult.Cancel: gestopt = true;
                                                break;
                }
            }

            return gestopt;
        }


        private static void InitializeWinFormApplicationSettings()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }


        /// <summary>
        /// Shows a plain message box, not owned by any form, when the current user is not an
        /// administrator, and returns false so the GUI path stops.
        /// </summary>
        private static bool IsHavingAdministrativeRights()
        {
            bool result = true;
            if (!SystemUserCredential.IsAdministrator)
            {
                MessageBox.Show(Resources.Program_UserMustHaveAdministrativeRightsMessageText, "AlviRel .NET Agent Configuration");
                result = false;
            }

            return result;
        }

        private static void HandleUnhandledException(Exception exception)
        {
            // Every exception is logged, whatever the mode; the dialog below depends on the mode
            // flag.
            Logger.LogException(exception);

            if (!isRunningInCommandLineMode)
            {
                // Shows only the exception's Message, not its stack trace, which stays in the log.
                MessageBox.Show(exception.Message, Resources.Program_HandleUnhandledExceptionCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Raised for exceptions on the WinForms UI thread because of the CatchException mode set
        /// at startup.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs threadExceptionEventArgs)
        {
            HandleUnhandledException(threadExceptionEventArgs.Exception);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            // ExceptionObject is not always an Exception; in that case nothing is logged or shown.
            var exception = unhandledExceptionEventArgs.ExceptionObject as Exception;
            if (exception != null)
                HandleUnhandledException(exception);
        }
    }
}
