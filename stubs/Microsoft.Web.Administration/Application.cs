// Stand-in for IIS's Microsoft.Web.Administration.Application: an <application> of a site.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class Application : ConfigurationElement
    {
        private readonly ServerManager _serverManager;

        internal Application(XElement element, string defaultApplicationPool, ServerManager serverManager) : base(element)
        {
            _serverManager = serverManager;
            ApplicationPoolName = (string)element.Attribute("applicationPool") ?? defaultApplicationPool;
            VirtualDirectories = new ConfigurationElementCollectionBase<VirtualDirectory>(
                element.Elements("virtualDirectory").Select(e => new VirtualDirectory(e)));
        }

        public string Path => (string)Element.Attribute("path");

        public string ApplicationPoolName { get; }

        public ConfigurationElementCollectionBase<VirtualDirectory> VirtualDirectories { get; }

        /// <summary>
        /// The web.config of the application's root virtual directory, then applicationHost.config.
        /// </summary>
        public Configuration GetWebConfiguration()
        {
            // Only the root virtual directory's web.config and applicationHost.config are read
            // here, while IIS also applies the web.config files of parent paths to an application.
            var documents = new List<XDocument>();
            VirtualDirectory root = VirtualDirectories.FirstOrDefault(v => v.Path == "/");
            if (root?.PhysicalPath != null)
            {
                string webConfig = System.IO.Path.Combine(Environment.ExpandEnvironmentVariables(root.PhysicalPath), "web.config");
                if (File.Exists(webConfig))
                {
                    documents.Add(XDocument.Load(webConfig));
                }
            }
            documents.Add(_serverManager.ApplicationHost);
            return new Configuration(documents);
        }
    }
}
