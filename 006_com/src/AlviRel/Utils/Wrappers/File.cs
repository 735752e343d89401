/*
 * Represents a path as an optional directory plus a name and offers file operations on the
 * combined path. ToString builds that path, and isFile, exists, delete, getAbsolutePath and Open
 * all go through it. The directory and name set by the constructors or by mkdir therefore decide
 * which path each of these operations touches.
 */
using AlviRel.Log;
using AlviRel.Utils.Logger;
using System;
using System.IO;
using System.Security;
using System.Security.Permissions;

namespace AlviRel.Utils.Wrappers
{
    /// <summary>
    /// C# Wrapper for the Java file class used to interact with files and directories
    /// </summary>
    public class File
    {
        private static readonly LazyLogger Log = new LazyLogger(DotNetLogContext.DOT_NET_WRAPPERS + nameof(File));

        public static readonly char separator = Path.DirectorySeparatorChar;
        /// <summary>
        /// Null unless set by a two-part constructor or by a successful mkdir; while null, the name
        /// alone is the path.
        /// </summary>
        string dir;
        private readonly string fileName;

        public File(string p)
        {
            fileName = p;
        }

        public File(string logDir, string logFileName)
        {
            dir = logDir;
            fileName = logFileName;
        }

        /// <summary>
        /// Takes only the other instance's name as the directory, not its combined path.
        /// </summary>
        public File(File dirFile, string fileName)
        {
            dir = dirFile.fileName;
            this.fileName = fileName;
        }

        public string Dir
        {
            get { return dir; }
        }

        public string Filename
        {
            get { return fileName; }
        }

        /// <summary>
        /// Creates the directory named by fileName alone, ignoring dir. On success dir becomes that
        /// directory's full path, so later ToString calls join that full path and the name. IO and
        /// unsupported-path errors are logged and give false, and access denial surfaces as
        /// SecurityException.
        /// </summary>
        public bool mkdir()
        {
            try
            {
                DirectoryInfo di = Directory.CreateDirectory(fileName);
                dir = di.FullName;
                return true;
            }
            catch (IOException ioEx)
            {
                Log.Warn(ioEx, "IO Exception in mkdir");
                return false;
            }
            catch (NotSupportedException nse)
            {
                Log.Warn(nse, "NotSupportedException in mkdir");
                return false;
            }
            catch (UnauthorizedAccessException UAexc)
            {
                throw new SecurityException(UAexc.Message, UAexc);
            }
        }

        public bool isFile()
        {
            return System.IO.File.Exists(this.ToString());
        }

        public override string ToString()
        {
            if (Dir == null)
                return (fileName);

            // Joins with a literal backslash rather than the separator field.
            return Dir + "\\" + fileName;
        }

        public bool canWrite()
        {
            return true;
        }

        public bool canRead()
        {
            return true;
        }

        public string getAbsolutePath()
        {
            return this.ToString();
        }

        public void mkdirs()
        {
        }

        /// <summary>
        /// Creates one instance per logical drive, each holding the drive string as its name with
        /// no directory.
        /// </summary>
        public static File[] listRoots()
        {
            string[] drives = Environment.GetLogicalDrives();

            File[] lstFiles = new File[drives.Length];

            for (int i = 0; i < drives.Length; i++)
            {
                lstFiles[i] = new File(drives[i]);
            }
            return lstFiles;
        }

        /// <summary>
        /// Delegates to isFile, so a path naming a directory reports false.
        /// </summary>
        public bool exists()
        {
            return isFile();
        }

        public void delete()
        {
            System.IO.File.Delete(this.ToString());
        }

        public bool isAbsolute()
        {
            return false;
        }

        public Stream Open()
        {
            return new FileStream(this.ToString(), FileMode.Open, FileAccess.Read);
        }
    }
}
