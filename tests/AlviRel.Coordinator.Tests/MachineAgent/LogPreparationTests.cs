/*
 * Checks the zip that LogFilePreparer builds for a log upload. The constructor points the agent
 * folder environment variable at a fresh temporary tree with Config and Data folders. The test
 * writes a config, two data files and one NLog entry there, then opens the zip and expects: the
 * NLog log file; Data/appconfig.xml but not the other data file; and a Config/config.xml that
 * keeps the account name but drops the account key. The variable is process-wide, so every test
 * that sets it sees the same value while it runs.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using AlviRel.Agent.Conf;
using Xunit;

namespace AlviRel.Coordinator.Tests.MachineAgent
{
    /// <summary>
    /// J13: the zip the coordinator prepares for a log upload (IPC PrepareLogsForUpload).
    /// </summary>
    public class LogPreparationTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, and the "N" Guid format gives 32 hex digits
        /// without hyphens, so every test gets a folder of its own.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "AlviRelLogPrepTest" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read before the constructor overwrites it, so Dispose can put it back; if it was unset
        /// this is null, and setting null removes the variable again.
        /// </summary>
        private readonly string _previousFolder = Environment.GetEnvironmentVariable(ConfigurationLoader.DotNetAgentFolder);

        public LogPreparationTests()
        {
            Directory.CreateDirectory(Path.Combine(_root, "Config"));
            Directory.CreateDirectory(Path.Combine(_root, "Data"));
            // From here on ConfigurationLoader and LogFilePreparer work on the files this test
            // writes under _root.
            Environment.SetEnvironmentVariable(ConfigurationLoader.DotNetAgentFolder, _root);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(ConfigurationLoader.DotNetAgentFolder, _previousFolder);
            // The recursive delete also removes the Logs folder that the NLog target created.
            Directory.Delete(_root, true);
        }

        [Fact]
        public void ZipHoldsDataFilesAndTheConfigWithoutSecrets()
        {
            File.WriteAllText(Path.Combine(_root, "Config", "config.xml"), ConfigurationLoaderTests.SampleConfig);
            File.WriteAllText(Path.Combine(_root, "Data", "appconfig.xml"), "<data />");
            // A Data file the zip must leave out: not every file in Data is taken, only selected
            // ones such as appconfig.xml.
            File.WriteAllText(Path.Combine(_root, "Data", "notes.txt"), "left out");
            // LogManager.Configuration is global, so the previous value is kept and restored in
            // the finally below.
            var previousLogging = NLog.LogManager.Configuration;
            var logging = new NLog.Config.LoggingConfiguration();
            // The Logs folder does not exist yet; the NLog file target creates it when it first
            // writes.
            logging.AddRuleForAllLevels(new NLog.Targets.FileTarget("agent") { FileName = Path.Combine(_root, "Logs", "AgentLog.txt") });
            NLog.LogManager.Configuration = logging;
            NLog.LogManager.GetLogger("test").Info("before the upload");
            // Flush makes sure the entry is on disk before the preparer looks for log files.
            NLog.LogManager.Flush();

            string path;
            try
            {
                new LogFilePreparer(new ConfigurationLoader()).PrepareLogFiles("agent", out path);
            }
            finally
            {
                // Restored before the asserts, so a failing preparation still does not leave this
                // test's target in place for other tests.
                NLog.LogManager.Configuration = previousLogging;
            }

            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(path))
                {
                    // Entry names are normalized to forward slashes so the checks below hold
                    // whichever separator the zip was written with.
                    string[] names = zip.Entries.Select(e => e.FullName.Replace('\\', '/')).ToArray();
                    // Only the file name is fixed; the log's folder inside the zip is not checked.
                    Assert.Contains(names, n => n.EndsWith("AgentLog.txt"));
                    Assert.Contains("Data/appconfig.xml", names);
                    Assert.DoesNotContain("Data/notes.txt", names);
                    // GetEntry needs the exact name; if the entry is missing it returns null and
                    // Open throws, which fails the test.
                    using (var reader = new StreamReader(zip.GetEntry("Config/config.xml").Open()))
                    {
                        string config = reader.ReadToEnd();
                        Assert.Contains("customer1", config);
                        Assert.DoesNotContain("secret-key", config);
                    }
                }
            }
            finally
            {
                // Dispose only removes _root, so the zip is deleted here whatever the asserts
                // found.
                File.Delete(path);
            }
        }
    }
}
