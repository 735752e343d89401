/*
 * Rewrites a logging XML config so that targets with a relative fileName point into a given log
 * folder, then saves the result under the same file name in a target folder. It reads the file
 * with DTDs prohibited, finds the targets element under the root in the root's namespace, and
 * returns Failure for a missing file, root or targets element, or for any exception.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace AlviRel.Nuget.Galvovo
{
    /// <summary>
    /// Class used to transform the log configuration.
    /// </summary>
    internal class LogConfigTransformer
    {
        /// <summary>
        /// Transform the log configuration so the paths are relative to the project.
        /// </summary>
        public static ExitCode TransformLogConfig(string logConfigFilePath, string logFolderPath, string targetFolder)
        {
            try
            {
                // ensure valid config file
                if (string.IsNullOrEmpty(logConfigFilePath) || !File.Exists(logConfigFilePath))
                    return ExitCode.Failure;

                XDocument loggingDoc;
                // With DTDs prohibited, a file that declares one makes Create or Load throw, which
                // ends in Failure.
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (XmlReader reader = XmlReader.Create(logConfigFilePath, readerSettings))
                {
                    // PreserveWhitespace keeps the file's original formatting when the document is
                    // saved.
                    loggingDoc = XDocument.Load(reader, LoadOptions.PreserveWhitespace);
                }

                if (loggingDoc.Root == null) 
                    return ExitCode.Failure;

                string nameSpace = loggingDoc.Root.Name.Namespace.NamespaceName;

                // Element names use the root's namespace, so targets and target must share it,
                // while fileName is read without a namespace.
                XElement targetsElement = loggingDoc.Root.Element(XName.Get("targets", nameSpace));
                if (targetsElement == null)
                    return ExitCode.Failure;

                // modify out to log folder path
                foreach (XElement targetElement in targetsElement.Elements(XName.Get("target", nameSpace)))
                {
                    XAttribute fileNameAtt = targetElement.Attribute(XName.Get("fileName"));
                    if (fileNameAtt != null)
                    {
                        string fileNameAttValue = fileNameAtt.Value.Trim();
                        // Rooted paths are left unchanged; for example, logs\app.log with log
                        // folder C:\Logs becomes C:\Logs\logs\app.log.
                        if (!Path.IsPathRooted(fileNameAttValue))
                        {
                            fileNameAtt.Value = Path.Combine(logFolderPath, fileNameAttValue);
                        }
                    }
                }

                // An existing file of the same name in targetFolder is overwritten.
                loggingDoc.Save(Path.Combine(targetFolder, Path.GetFileName(logConfigFilePath)));
                return ExitCode.Success;

            }
            catch (Exception)
            {
                // Every exception, including malformed XML or a failed save, becomes Failure with
                // no detail kept.
                return ExitCode.Failure;
            }
        }
    }
}
