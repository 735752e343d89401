/*
 * Parses command-line arguments for agent configuration. It provides case-insensitive flag checks
 * and reads the value that follows a flag such as a setup file path or a controller password. A
 * flag with no following value is logged and yields an empty string instead of an exception.
 */
using System;
using AlviRel.Agent.Conf.Types;
using AlviRel.Agent.Galvovo.ConfigurationFileHandling;
using AlviRel.Agent.Galvovo.IIS;
using AlviRel.Agent.Galvovo.Model;
using AlviRel.Infrastructure.Common.Logging;
using AlviRel.Infrastructure.Windows.IO;
using AlviRel.Properties;

namespace AlviRel.Agent.Galvovo
{
    public static class CommandLineArgumentHandler
    {
        public const string SetupFilePathIdentifier = "-c"; // This identifier is used to extract the setup file path from the command line argument string
        public const string SaveSetupFilePathIdentifier = "-s"; // Used to import & save settings from a setup to another file path
        public const string CommandLineModeIdentifier = "-CommandLine"; // Expected as a command line argument if the command line path is started without a setup file path and without any parameters
        public const string AlviRelServiceIdentifier = "-ADService_DisableEUM"; // This identifier is used to avoid the settings of requests to the AlviRel service
        public const string DeleteOldConfigIdentifier = "-DeleteOldConfig";
        public const string SuppressUpgradeIdentifier = "-NoMigration";
        public const string SecuredCredentialsIdentifier = "-SecuredCredentials";
        public const string ControllerPasswordIdentifier = "-ControllerAccessKey";

        private static Logger _logger;

        /// <summary>
        /// Created on first use and then shared by every call.
        /// </summary>
        private static Logger Logger { get { return _logger ?? (_logger = new Logger("AlviRel.Galvovo.AgentConfiguration", "Command Line")); } }

        /// <summary>
        /// Returns true only when the identifier is non-empty and a value follows it. For example,
        /// {"-c"} alone gives false.
        /// </summary>
        public static bool IsSetupFilePathIncluded(string[] args, string setupFilePathIdentifier)
        {
            return !String.IsNullOrEmpty(setupFilePathIdentifier) && !String.IsNullOrEmpty(ExtractSetupFilePath(args, setupFilePathIdentifier));
        }

        /// <summary>
        /// Compares each argument with the identifier after lowering both, so "-commandline"
        /// matches -CommandLine. A null or empty array, or an empty identifier, gives false.
        /// </summary>
        public static bool HasArgument(this string[] commandLineArguments, string argument)
        {
            if (commandLineArguments != null && commandLineArguments.Length > 0 && !String.IsNullOrEmpty(argument))
            {
                string loweredArgument = argument.ToLower();
                foreach (string commandLineArgument in commandLineArguments)
                {
                    if (commandLineArgument.ToLower().Equals(loweredArgument))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static string ExtractSetupFilePath(this string[] commandLineAguments, string setupFilePathIdentifier)
        {
            return ExtractString(commandLineAguments, setupFilePathIdentifier, Resources.CommandLineAgentConfigurationHandler_ExtractSetupFilePathFileNameNotFound);
        }

        public static string ExtractControllerPassword(string[] commandLineArguments, string controllerPasswordIdentifier)
        {
            return ExtractString(commandLineArguments, controllerPasswordIdentifier, Resources.CommandLineAgentConfigurationHandler_ControllerAccessKeyNotFound);
        }

        /// <summary>
        /// Returns the argument right after the first match of the identifier, ignoring case, and
        /// an empty string when there is no match. The following argument is taken as is even if it
        /// is another flag, so {"-c","-s"} gives "-s".
        /// </summary>
        public static string ExtractString(string[] commandLineAguments, string stringIdentifier, string exceptionString)
        {
            string extractedString = string.Empty;

            string loweredString = stringIdentifier.ToLower();

            for (int i = 0; i < commandLineAguments.Length; i++)
            {
                try
                {
                    if (commandLineAguments[i].ToLower().Equals(loweredString))
                    {
                        // A flag in the last position fails this check. For {"-c"}, i is 0 and
                        // Length 1 is less than 2, so the exception is thrown, caught just below
                        // and logged. The loop then continues and the method returns an empty
                        // string.
                        if (commandLineAguments.Length < (i + 2))
                        {
                            throw new InvalidOperationException(exceptionString);
                        }
                        else
                        {
                            extractedString = commandLineAguments[i + 1];
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }

            return extractedString;
        }
    }
}
