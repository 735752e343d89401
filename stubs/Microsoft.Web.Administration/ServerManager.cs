// Stand-in for IIS's Microsoft.Web.Administration.ServerManager: reads the sites and application
// pools from IIS's applicationHost.config. The file is missing where IIS is not installed, and
// the constructor then throws, as the real class does.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class ServerManager : IDisposable
    {
        internal static readonly string ApplicationHostConfigPath =
            Environment.ExpandEnvironmentVariables(@"%windir%\system32\inetsrv\config\applicationHost.config");

        private readonly XDocument _applicationHost;

        public ServerManager()
        {
            if (!File.Exists(ApplicationHostConfigPath))
            {
                throw new FileNotFoundException("IIS is not installed: no applicationHost.config", ApplicationHostConfigPath);
            }
            _applicationHost = XDocument.Load(ApplicationHostConfigPath);
            XElement applicationHostSection = Section("system.applicationHost");
            ApplicationPools = new ApplicationPoolCollection(
                Children(applicationHostSection, "applicationPools", "add").Select(e => new ApplicationPool(e)));
            Sites = new ConfigurationElementCollectionBase<Site>(
                Children(applicationHostSection, "sites", "site").Select(e => new Site(e, this)));
        }

        public ApplicationPoolCollection ApplicationPools { get; }

        /// <summary>
        /// This stub types Sites as the base collection, whereas IIS's ServerManager.Sites is a
        /// SiteCollection.
        /// </summary>
        public ConfigurationElementCollectionBase<Site> Sites { get; }

        internal XDocument ApplicationHost => _applicationHost;

        private XElement Section(string name)
        {
            return _applicationHost.Root?.Element(name);
        }

        private static System.Collections.Generic.IEnumerable<XElement> Children(XElement section, string collection, string item)
        {
            return section?.Element(collection)?.Elements(item) ?? Enumerable.Empty<XElement>();
        }

        public void Dispose()
        {
        }
    }
}
