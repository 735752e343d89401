using System.Collections.Generic;
using System.IO;
using AlviRel.Log;
using static AlviRel.Log.LogManager;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace AlviRel.Utils.Logging.NLog
{
    /// <summary>
    /// This target write logs to a file that is deleted on close.
    /// It will be archived on close.
    /// </summary>
    [Target("DeleteOnCloseFileTarget")]
    internal class DeleteOnCloseTarget : TargetWithLayout
    {
        /// <summary>
        /// Set only in CloseTarget; it stays null until the target has been closed.
        /// </summary>
        public string ArchivePath { get; set; }

        [RequiredParameter]
        public string FileName { get; set; }
        
        public string ProfilerLog { get; set; }

        public int MaxLogSize { get; set; }

        private FileStream _fileStream;
        private StreamWriter _streamWriter;

        protected override void InitializeTarget()
        {
            base.InitializeTarget();
           
            // FileStream with FileOptions.DeleteOnClose flag, as this is the whole point of this class
            // When the  StreamWriter will be closed, the underling FileStream will be closed as well, once the
            // last one is closed, the file will be deleted, the logs will have been archived.
            _fileStream = new FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.Read|FileShare.Write|FileShare.Delete, 4096, FileOptions.DeleteOnClose);
            _streamWriter = new StreamWriter(_fileStream) { AutoFlush = true };
        }
        
        protected override void Write(LogEventInfo logEvent)
        {
            // When the cap is reached, events are dropped silently rather than truncating the
            // file; with MaxLogSize at 0 nothing is ever written.
            if (_fileStream.Length >= MaxLogSize)
            {
                return;
            }
            string logMessage = Layout.Render(logEvent);
            _streamWriter.WriteLine(logMessage);
        }

        protected override void CloseTarget()
        {
            base.CloseTarget();
            // The archive must be built before the streams close, because closing deletes the
            // file.
            ArchiveLogFile();
            // This will close the underlying FileStream and delete the log
            _streamWriter?.Close();
            _fileStream?.Close();
        }

        /// <summary>
        /// Archives the log file.
        /// </summary>
        private void ArchiveLogFile()
        {
            // ProfilerLog may be null when no profiler path was supplied; how ZipUtils treats that
            // is left to it.
            List<ZipRecord> logFilesInfo = new()
            {
                new ZipRecord { FullFileName = FileName, PathInArchive="Logs"},
                new ZipRecord { FullFileName = ProfilerLog, PathInArchive="Logs"},
            };

            ArchivePath = ZipUtils.CreateZipArchive(logFilesInfo);
        }
    }
}
