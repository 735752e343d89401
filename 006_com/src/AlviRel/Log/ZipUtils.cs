/*
 * Collects log files into a new zip archive in the temp directory and returns the archive's path.
 * Each ZipRecord gives the source file, the folder and name to use inside the archive, and whether
 * to delete the source afterwards. Records are processed in order, one at a time. Empty files and
 * any record that throws are logged and skipped, so the archive can hold fewer entries than there
 * are records and is returned even when it is empty. Only a failure to create the archive itself
 * reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace AlviRel.Log
{
    internal class ZipUtils
    {
        private static readonly LazyLogger Log = new("com.alvirel.logging.ziputils");

        public static string CreateZipArchive(List<ZipRecord> records)
        {
            // A new Guid in each name keeps repeated or concurrent calls from colliding in the
            // shared temp folder.
            var zipFile = Path.Combine(Path.GetTempPath(), $"AlviRelLogs{Guid.NewGuid()}.zip");
            using (var archive = ZipFile.Open(zipFile, ZipArchiveMode.Create))
            {
                foreach (var record in records)
                {
                    try
                    {
                        // FileInfo.Length throws for a missing file, and the catch below turns
                        // that into a skipped record.
                        var fileInfo = new FileInfo(record.FullFileName);

                        // Skip empty files
                        if (fileInfo.Length == 0)
                        {
                            Log.Warn($"Skipping empty file: {record.FullFileName}");
                            continue;
                        }

                        // Open existing source file
                        using (var source = File.Open(record.FullFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                        {
                            Log.Info($"Zipping up file: {record.FullFileName}");

                            // Create new blank entry in destination archive
                            var entry = archive.CreateEntry(Path.Combine(record.PathInArchive, record.ArchivedFileName));

                            // Zip timestamps must lie between 1980 and 2107
                            var lastWriteTime = File.GetLastWriteTime(record.FullFileName);
                            // A file stamped 1970, for example, is stored with 1 January 1980. For
                            // in-range times the entry's LastWriteTime is not set from the file.
                            if (lastWriteTime.Year < 1980 || lastWriteTime.Year > 2107)
                            {
                                entry.LastWriteTime = new DateTime(1980, 1, 1, 0, 0, 0);
                            }

                            // Write the content
                            using (var destination = entry.Open())
                            {
                                source.CopyTo(destination);
                            }

                            Log.Info($"Zipped up file: {record.FullFileName}");

                            // Runs only after the copy has finished, so a failed copy leaves the
                            // source in place. FileShare.Delete on the open stream lets the file
                            // be deleted while it is still open.
                            if (record.DeleteAfterArchiving)
                            {
                                File.Delete(record.FullFileName);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // skip files that cannot be archived and move on
                        Log.Warn($"Exception zipping up file: {record.FullFileName}. {e}");
                    }
                }
            }
            // If every record was skipped, this path points to an archive with no entries.
            return zipFile;
        }
    }
}
