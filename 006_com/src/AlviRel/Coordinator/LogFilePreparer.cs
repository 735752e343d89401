/*
 * Builds a zip in the temp directory that holds the agent's log files, the .xml and .bin files of
 * the Data folder, and a copy of the configuration file passed through
 * FilterConfigForSensitiveInformation, then gives the requested account full control of it.
 * PrepareLogFiles runs this on a background thread and waits up to two minutes. The worker hands
 * back its result path and any exception through instance fields that PrepareLogFiles reads only
 * after Join returns. When the worker fails, the partial zip is deleted and the caller receives an
 * exception wrapping the worker's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.Threading;
using AlviRel.Agent.Communication;
using AlviRel.Agent.Conf;
using AlviRel.Common.Utilities;
using AlviRel.Coordinator.Conf;
using AlviRel.Log;
using AlviRel.Utils.Extensions;
using System.Xml;
using System.Security.AccessControl;
using System.Security.Principal;

namespace AlviRel.Coordinator
{
    internal class LogFilePreparer
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.ops.logs.LogFilePreparer");
        /// <summary>
        /// Written by the worker and read by PrepareLogFiles only after a successful Join.
        /// </summary>
        private string _pathFileToUpload;
        /// <summary>
        /// Set from PrepareLogFiles' identity argument before the thread starts.
        /// </summary>
        private string _appAgentIdentity;
        /// <summary>
        /// Null after the worker finishes means success.
        /// </summary>
        private Exception _exceptionThread;
        private readonly ConfigurationLoader _configurationLoader;
        private const int TimeoutFilePreparation = 120000; //2 minutes

        public LogFilePreparer(ConfigurationLoader configurationLoader)
        {
            _configurationLoader = configurationLoader;
        }

        /// <summary>
        /// Returns an empty list when the Data folder does not exist. Only files directly in the
        /// folder are taken, and each is placed under "Data" in the archive.
        /// </summary>
        private List<ZipRecord> GetDataFiles()
        {
            var zipRecords = new List<ZipRecord>();

            var dataFolderPath = Path.Combine(_configurationLoader.RootDataPath, "Data");
            if (Directory.Exists(dataFolderPath))
            {
                var xmlFiles = Directory.GetFiles(dataFolderPath, "*.xml");
                var binFiles = Directory.GetFiles(dataFolderPath, "*.bin");
                var configFiles = xmlFiles.Concat(binFiles);

                foreach (var configFile in configFiles)
                {
                    zipRecords.Add(new ZipRecord
                    {
                        FullFileName = Path.GetFullPath(configFile),
                        PathInArchive = "Data"
                    });
                }
            }

            return zipRecords;
        }

        private void ThreadFilePreparation()
        {
            // Cleared at the start, so values from an earlier run cannot be taken for this run's
            // result.
            _exceptionThread = null;
            _pathFileToUpload = null;
            try
            {
                // The fresh GUID in the name keeps repeated runs from colliding with an earlier
                // archive.
                _pathFileToUpload = Path.GetTempPath() + "AlviRelLogs" + Guid.NewGuid() + ".zip";
                using (var zip = ZipFile.Open(_pathFileToUpload, ZipArchiveMode.Create))
                {
                    Log.Info($"zipping up agent logs to file: {_pathFileToUpload}");
                    var logRecords = LoggingConfigurationExtension.GetLogFiles();
                    var datafileRecords = GetDataFiles();
                    // When no log records are returned, the archive holds only data files;
                    // otherwise the data files come first.
                    var zipRecords = logRecords == null ? datafileRecords : (datafileRecords.Concat(logRecords));
                    foreach (var zipPair in zipRecords)
                    {
                        // FileShare.ReadWrite allows reading log files that are still open for
                        // writing, so the archive holds whatever content they had at copy time.
                        using (Stream source = File.Open(zipPair.FullFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            var entry = zip.CreateEntry(Path.Combine(zipPair.PathInArchive, Path.GetFileName(zipPair.FullFileName)));
                            
                            var fileLastWriteTime = File.GetLastWriteTime(zipPair.FullFileName);
                            // See CreateEntry documentation in .NET 4.6: ZipArchiveEntry cannot have LastWriteTime before 1980, or after 2107, and this must be specified when the entry is created.
                            // This will cause issues only if file was last written before year 1980 or after year 2107
                            if(fileLastWriteTime.Year < 1980 || fileLastWriteTime.Year > 2107)
                            {
                                entry.LastWriteTime = new DateTime(1980, 1, 1, 0, 0, 0);
                            }

                            using (Stream destination = entry.Open())
                            {
                                source.CopyTo(destination);
                            }
                        }
                    }

                    // The XmlResolver is set to null so loading does not resolve external
                    // references. A load or filter failure is logged at info level, and the
                    // archive is kept without the configuration.
                    if (File.Exists(_configurationLoader.ConfigurationFile))
                    {
                        try
                        {
                            var doc = new XmlDocument{XmlResolver = null};
                            doc.Load(_configurationLoader.ConfigurationFile);
                            ConfigurationManager.FilterConfigForSensitiveInformation(doc);
                            using (Stream destination = zip.CreateEntry("Config/config.xml").Open())
                            {
                                doc.Save(destination);
                            }
                        }
                        catch (Exception e)
                        {
                            Log.Info(e, "Error filtering config.xml before zipping");
                        }
                    }
                }
                // Runs after the archive is closed, so the permission applies to the finished
                // file. A failure here goes to the catch below and deletes the zip.
                GrantFullAccessPermission(_appAgentIdentity, _pathFileToUpload);
            }
            catch (Exception e)
            {
                try
                {
                    // Cleanup errors are swallowed so the original exception is the one reported.
                    if (!string.IsNullOrEmpty(_pathFileToUpload) && File.Exists(_pathFileToUpload))
                    {
                        File.Delete(_pathFileToUpload);
                    }

                }
                catch (Exception)
                { }
                _exceptionThread = e;
            }
        }

        /// <summary>
        /// path stays null whenever this throws: TimeoutException after 120,000 ms, or an exception
        /// wrapping the worker's failure.
        /// </summary>
        public void PrepareLogFiles(string identity, out string path)
        {
            path = null;
            _appAgentIdentity = identity;
            _exceptionThread = null;
            var thread = new Thread(ThreadFilePreparation)
            {
                IsBackground = true,
                Name = "Log File Preparation"
            };
            thread.Start();
            if (!thread.Join(TimeoutFilePreparation))
            {
                try
                {
                    // Abort failures are ignored; the thread is a background thread and does not
                    // keep the process alive.
                    thread.Abort();
                }
                catch (Exception)
                { }

                throw new TimeoutException("Log file preparation thread took more then expected (ms): " +
                                                 TimeoutFilePreparation);
            }
            if (_exceptionThread != null)
            {
                throw new Exception("Log file preparation thread failed", _exceptionThread);
            }
            path = _pathFileToUpload;
        }
        /// <summary>
        /// give account full control access on file to make sure that it could be uploaded.
        /// </summary>
        /// <param name="accountName">account name</param>
        /// <param name="filePath">file to provide access on</param>
        private void GrantFullAccessPermission(string accountName, string filePath)
        {
            // File ACLs and Windows accounts exist on Windows only.
            if (!OsPlatformUtils.IsWindows)
            {
                return;
            }
            // Translate throws when the account cannot be mapped to a security identifier, which
            // the worker treats as a failure and answers by deleting the zip.
            var account = new NTAccount(accountName);
            var sid = (SecurityIdentifier)account.Translate(typeof(SecurityIdentifier));
            var file = new FileInfo(filePath);
            FileSecurity fileSecurity = file.GetAccessControl();
            FileSystemAccessRule accessRule = new FileSystemAccessRule(sid, FileSystemRights.FullControl, AccessControlType.Allow);
            fileSecurity.AddAccessRule(accessRule);
            file.SetAccessControl(fileSecurity);
        }
    }
}
