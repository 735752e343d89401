/*
 * Reads and rewrites the log target file paths in AlviRelAgentLog.config, found in the
 * installation directory taken from the registry. Both methods bind the root element's default
 * namespace to the prefix ns, because XPath only matches namespaced elements through a prefix.
 * Reading returns the folder of the first target's fileName. Updating moves every target's file
 * into a new folder while keeping each file name, creates that folder and writes the file back.
 */
using AlviRel.Agent.Galvovo.Registry;
using System.IO;
using System.Text;
using System.Xml;

namespace AlviRel.Agent.Galvovo.ConfigurationFileHandling
{
    public static class LogConfigurationFileManager
    {
        public static string ReadLogDirectoryPathFromConfigurationFile()
        {
            var logconfPath = Path.Combine(WindowsRegistryConfigurationHandling.GetInstallationDir(), "AlviRelAgentLog.config");

            var doc = new XmlDocument { XmlResolver = null };
            doc.Load(logconfPath);

            var nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("ns", doc.DocumentElement.Attributes["xmlns"].Value);

            return Path.GetDirectoryName(doc.DocumentElement.SelectSingleNode("ns:targets/ns:target", nsmgr).Attributes["fileName"].Value);
        }
        
        public static void UpdateLogConfig(string logfileDirectoryPath)
        {
            var logconfPath = Path.Combine(WindowsRegistryConfigurationHandling.GetInstallationDir(), "AlviRelAgentLog.config");

            var doc = new XmlDocument { XmlResolver = null };
            doc.Load(logconfPath);

            var nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("ns", doc.DocumentElement.Attributes["xmlns"].Value);

            foreach (XmlNode node in doc.DocumentElement.SelectNodes("ns:targets/ns:target", nsmgr))
            {
                var oldLogfilePath = node.Attributes["fileName"].Value;
                // For a target file logs\agent.log and the folder newlogs, the new path is
                // newlogs\agent.log.
                var newLogfilePath = Path.Combine(logfileDirectoryPath, Path.GetFileName(oldLogfilePath));
                node.Attributes["fileName"].Value = newLogfilePath;
            }

            Directory.CreateDirectory(logfileDirectoryPath);
            
            // UTF8Encoding(false) writes no byte-order mark; Indent keeps the file readable.
            var settings = new XmlWriterSettings {Encoding = new UTF8Encoding(false), Indent = true};
            using (var writer = XmlWriter.Create(logconfPath, settings))
            {
                doc.Save(writer);
            }
        }
    }
}
