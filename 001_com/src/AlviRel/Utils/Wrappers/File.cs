/*
 * Wraps a path as an optional directory plus a file name and forwards queries to System.IO.
 * ToString joins the two parts with the platform separator. isFile, exists, delete,
 * getAbsolutePath and Open all work on that joined string. mkdir creates the directory named by
 * the file name and then stores its full path as the directory part.
 */
using AlviRel.Log;
using AlviRel.Utils.Logger;
using System;
using System.IO;

namespace AlviRel.Utils.Wrappers
{
    public class File
    {
        private static readonly LazyLogger Log = new LazyLogger(DotNetLogContext.DOT_NET_WRAPPERS + "File");
        public static readonly char separator = Path.DirectorySeparatorChar;

        private string dir;
        private readonly string fileName;

        public File(string p)
        {
            this.fileName = p;
        }

        public File(string logDir, string logFileName)
        {
            this.dir = logDir;
            this.fileName = logFileName;
        }

        /// <summary>
        /// Takes the parent's fileName as the directory, not its Dir, so any directory part of the
        /// parent is not carried over.
        /// </summary>
        public File(File dirFile, string fileName)
        {
            this.dir = dirFile.fileName;
            this.fileName = fileName;
        }

        public string Dir => dir;

        public string Filename => fileName;

        /// <summary>
        /// IO and unsupported-path errors are logged as warnings and return false; an access denial
        /// is rethrown as SecurityException with the original as inner exception.
        /// </summary>
        public bool mkdir()
        {
            try
            {
                var dir = Directory.CreateDirectory(this.fileName);
                this.dir = dir.FullName;
                return true;
            }
            catch (IOException ioe)
            {
                Log.Warn(ioe, "IO Exception in mkdir");
                return false;
            }
            catch (NotSupportedException nse)
            {
                Log.Warn(nse, "NotSupportedException in mkdir");
                return false;
            }
            catch (UnauthorizedAccessException uae)
            {
                throw new System.Security.SecurityException(uae.Message, uae);
            }
        }

        public bool isFile()
        {
            return System.IO.File.Exists(ToString());
        }

        public override string ToString()
        {
            // With dir "logs" and name "a.txt", the result is "logs/a.txt" on Linux or
            // "logs\a.txt" on Windows; with no dir, only the name is returned.
            if (Dir == null)
            {
                return this.fileName;
            }
            else
            {
                return Dir + Path.DirectorySeparatorChar + fileName;
            }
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
            return ToString();
        }

        public void mkdirs()
        {
        }

        public static File[] listRoots()
        {
            // Each logical drive string becomes a File holding it as its name, with no directory
            // part.
            string[] drives = Environment.GetLogicalDrives();
            File[] ret = new File[drives.Length];
            for (int i = 0; i < drives.Length; i++)
            {
                ret[i] = new File(drives[i]);
            }
            return ret;
        }

        public bool exists()
        {
            // System.IO.File.Exists returns false for a directory, so this is true only for an
            // existing file.
            return isFile();
        }

        public void delete()
        {
            System.IO.File.Delete(ToString());
        }

        public bool isAbsolute()
        {
            return false;
        }

        public Stream Open()
        {
            // Opens the file read-only with FileMode.Open, so it throws if the file does not
            // exist.
            return new FileStream(ToString(), FileMode.Open, FileAccess.Read);
        }
    }
}
