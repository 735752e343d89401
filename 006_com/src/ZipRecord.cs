/*
 * Describes one file to put in an archive: its source path, its folder inside the archive, whether
 * to delete the source afterwards, and a name that ConflictIndex can make unique.
 */
using System;
using System.IO;

internal class ZipRecord
{
    public String FullFileName { get; set; }
    public String PathInArchive { get; set; }

    public bool DeleteAfterArchiving { get; set; }

    public string ArchivedFileName
    {
        get
        {
            // A positive index goes before the extension, so logs/app.log with index 2 becomes
            // app_2.log. An index of zero or below keeps app.log.
            if (ConflictIndex > 0)
                return string.Format("{0}_{1}{2}",
                               Path.GetFileNameWithoutExtension(FullFileName),
                               ConflictIndex,
                               Path.GetExtension(FullFileName));
            return Path.GetFileName(FullFileName);
        }
    }
        public int ConflictIndex { get; set; }
}
