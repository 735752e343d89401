/*
 * Builds an in-memory map from IIS sites to their application pools and applications, and records
 * which pools run as web gardens (more than one worker process). On construction, and only if IIS
 * is installed, it reads the IIS 6 metabase through ADSI or, for other versions, the configuration
 * through ServerManager. Both readers feed AddSiteInfo, which keys each site by its lower-cased
 * name, adding ":port" only when that name is marked as duplicated. Lookups rebuild the key the
 * same way, so duplicate names must be recorded before sites are added. A separate finder queries
 * live IIS configuration for the site and path of an in-process ASP.NET Core app in a given pool.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Web.Administration;
using AlviRel.Agent.Conf;
using AlviRel.Agent.Conf.Types;
using AlviRel.Log;
using Exception = System.Exception;

namespace AlviRel.Coordinator.Conf
{
    public class IisManager
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.CONFIG.IisManager");

        /// <summary>
        /// Keys are lower-cased site names, or "name:port" for names in _duplicateSiteNames. On IIS
        /// 6 one SiteInfo object is stored under a key for each of its binding ports.
        /// </summary>
        private readonly Dictionary<string, SiteInfo> _siteNameToInfo = new Dictionary<string, SiteInfo>();
        /// <summary>
        /// Used as a set whose values are always null: lower-cased site names that
        /// GenerateSiteInfoKey must suffix with a port.
        /// </summary>
        private readonly Dictionary<string, object> _duplicateSiteNames = new Dictionary<string, object>();
        private readonly Dictionary<string, object> _webGardenAppPools = new Dictionary<string, object>();  // Set of app pools that are configured as Web Garden

        /// <summary>
        /// Does not use the cached maps; the finder opens a new ServerManager and scans the live
        /// configuration on every call.
        /// </summary>
        public SiteNameAndAppName GetSiteAndApplicationForAppPool(string appPoolId)
        {
            return IISSiteFinderForAspNetCore.Find(appPoolId);
        }

        /// <summary>
        /// When IIS is not installed, all three maps stay empty, so lookups return null or false. A
        /// failure while reading IIS is logged and leaves the maps only partly filled.
        /// </summary>
        public IisManager()
        {
            if (!Agent.Conf.IisInformation.IsIisInstalled)
            {
                return;
            }
            if (Agent.Conf.IisInformation.IisVersionMajor == 6)
            {
                PopulateAppPoolInfo6();
            }
            else
            {
                PopulateAppPoolInfo7();
            }
        }

        /// <summary>
        /// Runs the default constructor first, so entries read from IIS are loaded and then
        /// overlaid by the given ones, which replace any entry with the same key. Keys are copied
        /// as given, while lookups lower-case the site name, so an entry is found only if its key
        /// is already lower case.
        /// </summary>
        public IisManager(Dictionary<string, SiteInfo> siteNameToInfo, Dictionary<string, object> webGardenAppPools)
            : this()
        {
            foreach (string siteName in siteNameToInfo.Keys)
            {
                // A key such as "shop:8080" marks "shop" as duplicated, so later lookups for
                // "shop" with a port build "shop:8080".
                string[] splitSiteName = siteName.Split(':');
                if (splitSiteName.Length > 1 && !_duplicateSiteNames.ContainsKey(splitSiteName[0]))
                {
                    _duplicateSiteNames.Add(splitSiteName[0], null);
                }
                _siteNameToInfo[siteName] = siteNameToInfo[siteName];
            }

            foreach (string appPool in webGardenAppPools.Keys)
            {
                if (!_webGardenAppPools.ContainsKey(appPool))
                {
                    _webGardenAppPools.Add(appPool, null);
                }
            }
        }

        /// <summary>
        /// Port may be null; it only changes the key when the site name is duplicated. Returns null
        /// when the site is unknown or the app is not registered, with the app name matched
        /// case-insensitively.
        /// </summary>
        public string GetAppPoolIdForApp(string siteName, string port, string appName)
        {
            SiteInfo info = GetSiteInfo(siteName, port);
            if (info == null)
            {
                return null;
            }

            return info.GetAppPoolIdForApplication(appName);
        }

        /// <summary>
        /// Returns null for an unknown site; otherwise the de-duplicated pool ids of apps whose
        /// path starts with appName, which is empty when there are none.
        /// </summary>
        public ICollection<string> GetAppPoolIdsForChildApps(string siteName, string port, string appName)
        {
            SiteInfo info = GetSiteInfo(siteName, port);
            if (info == null)
            {
                return null;
            }

            return info.GetAppPoolIdsForChildApplication(appName);
        }

        /// <summary>
        /// True only for names recorded by PopulateDuplicateSites or split from a "name:port" key
        /// in the second constructor; IIS 7 and later never record any.
        /// </summary>
        public bool IsPortRequiredToMakeSiteUnique(string siteName)
        {
            return _duplicateSiteNames.ContainsKey(siteName.ToLower());
        }


        /// <summary>
        /// Exact, case-sensitive match against pool names as IIS reported them.
        /// </summary>
        public bool IsWebGardenAppPool(string appPool)
        {
            return _webGardenAppPools.ContainsKey(appPool);
        }

        /// <summary>
        /// With Site_Regex unset the configured name is returned unchanged in a one-item list, even
        /// if no such site was found.
        /// </summary>
        public IEnumerable<string> GetSiteNames(AppAgentsTypeIISApplicationsApplication config)
        {
            if (config.Site_Regex)
            {
                return FindMatchingSiteNames(config.Site);
            }
            else
            {
                return new List<string> { config.Site };
            }
        }

        private IEnumerable<string> FindMatchingSiteNames(string siteNameRegex)
        {
            List<string> result = new List<string>();
            // The pattern is unanchored and matched against stored keys, so "shop" matches
            // "myshop" and also "shop:8080", which then carries its port suffix. An invalid
            // pattern makes the Regex constructor throw.
            Regex rx = new Regex(siteNameRegex, RegexOptions.IgnoreCase);
            foreach (string siteName in _siteNameToInfo.Keys)
            {
                if (rx.IsMatch(siteName))
                {
                    result.Add(siteName);
                }
            }
            if (result.Count == 0)
            {
                Log.Debug($"No matches found for site name regex {siteNameRegex}");
            }
            return result;
        }

        /// <summary>
        /// Duplicate names are computed first so that every AddSiteInfo call below already knows
        /// whether to suffix the port. Each child of W3SVC is either an application pool container,
        /// giving web garden flags, or a web server, giving a site.
        /// </summary>
        private void PopulateAppPoolInfo6()
        {
            try
            {
                DirectoryEntry w3Svc = new DirectoryEntry("IIS://localhost/W3SVC");
                PopulateDuplicateSites(w3Svc);
                foreach (DirectoryEntry wasClusterNode in w3Svc.Children)
                {
                    if (wasClusterNode.SchemaClassName == "IIsApplicationPools")
                    {
                        foreach (DirectoryEntry appPoolEntry in wasClusterNode.Children)
                        {
                            try
                            {
                                // MaxProcesses above 1 means several worker processes serve the
                                // pool. A read failure for one pool is logged and the loop moves
                                // on to the next pool.
                                int maxProcesses = Convert.ToInt32(appPoolEntry.Properties["MaxProcesses"].Value);
                                Log.Debug($"AppPool: {appPoolEntry.Name} MaxProcesses: {maxProcesses}");
                                if (maxProcesses > 1)
                                {
                                    _webGardenAppPools.Add(appPoolEntry.Name, null);
                                }
                            }
                            catch (Exception e)
                            {
                                Log.Warn("Problem reading IIsApplicationPools entry: " + e);
                            }
                        }
                    }
                    else if (wasClusterNode.SchemaClassName == "IIsWebServer")
                    {
                        try
                        {
                            string siteName = wasClusterNode.Properties["ServerComment"].Value.ToString();
                            // The ROOT virtual directory's pool becomes both the site default and
                            // the pool of the "/" application.
                            string rootAppPoolId = wasClusterNode.Children.Find("ROOT", "IIsWebVirtualDir").Properties["AppPoolId"].Value.ToString();
                            Iis6SiteInfo siteInfo = new Iis6SiteInfo(rootAppPoolId);
                            siteInfo.AddApplication("/", rootAppPoolId);
                            PropertyValueCollection serverBindings = wasClusterNode.Properties["ServerBindings"];
                            for (int j = 0; j < serverBindings.Count; j++)
                            {
                                // Each binding is added separately, so a duplicated name is stored
                                // as "name:80", "name:443" and so on; a binding with no colon
                                // throws on index 1 and is logged and skipped, as in ":8080:"
                                // giving "8080".
                                string binding = serverBindings[j].ToString();
                                try
                                {
                                    // Binding = 'ip:port:host', we actully only care about the port
                                    string port = binding.Split(':')[1];
                                    AddSiteInfo(siteName, port, siteInfo);
                                }
                                catch (Exception e)
                                {
                                    Log.Warn("Could not parse binding ' " + binding + "' for site " + siteName + ": " + e);
                                }
                            }

                            // Search for Applications
                            foreach (DirectoryEntry childEntry in wasClusterNode.Children)
                            {
                                string childSchemaClassName = childEntry.SchemaClassName;
                                // The top-level directory's AppRoot is the site root; its length
                                // is later cut from each nested AppRoot to get the app path.
                                if (childSchemaClassName == "IIsWebVirtualDir" || childSchemaClassName == "IISWebDirectory")
                                {
                                    string root = childEntry.Properties["AppRoot"].Value.ToString();
                                    AddVirtualApplications(siteInfo, childEntry, root.Length, root);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Log.Warn("Problem reading IIsWebServer: " + e);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Warn("Could not populate app pool info: " + e);
            }
        }

        /// <summary>
        /// Names are compared lower-cased, so "Shop" and "shop" count as the same name. The first
        /// sighting goes into the local set and the second into _duplicateSiteNames, so a name seen
        /// once is never suffixed.
        /// </summary>
        private void PopulateDuplicateSites(DirectoryEntry w3Svc)
        {
            Dictionary<string, object> siteNames = new Dictionary<string, object>();

            foreach (DirectoryEntry wasClusterNode in w3Svc.Children)
            {
                if (wasClusterNode.SchemaClassName == "IIsWebServer")
                {
                    string siteName = wasClusterNode.Properties["ServerComment"].Value.ToString();
                    if (siteNames.ContainsKey(siteName.ToLower()))
                    {
                        // A name seen three or more times sets the same key again, which leaves
                        // one entry per duplicated name.
                        _duplicateSiteNames[siteName.ToLower()] = null;
                    }
                    else
                    {
                        siteNames.Add(siteName.ToLower(), null);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the directory tree depth-first, passing the same root and root length to every
        /// level. An exception on one child is logged and also skips that child's descendants,
        /// because the recursive call sits inside the same try.
        /// </summary>
        private void AddVirtualApplications(SiteInfo info, DirectoryEntry entry, int rootLength, string currentRoot)
        {
            foreach (DirectoryEntry childEntry in entry.Children)
            {
                try
                {
                    if (IsApplicationEntry(childEntry))
                    {
                        string appRoot = childEntry.Properties["AppRoot"].Value.ToString();
                        // Only AppRoots longer than the site root are registered; the root itself
                        // was already added as "/". With a root of length 16 and an AppRoot of
                        // that root plus "/Shop", Substring(16) gives "/Shop", stored as "/shop".
                        if (appRoot.Length > currentRoot.Length)
                        {
                            // AppRoot is one longer thant the AppName, need to strip off site root, substring is faster then split
                            string appName = appRoot.Substring(rootLength);
                            string appPoolId = childEntry.Properties["AppPoolId"].Value.ToString();
                            info.AddApplication(appName, appPoolId);
                        }
                    }
                    AddVirtualApplications(info, childEntry, rootLength, currentRoot);
                }
                catch (Exception e)
                {
                    Log.Warn("Problem reading IIsWebVirtualDir: " + e);
                }
            }
        }

        /// <summary>
        /// Entries with no properties are not registered, but AddVirtualApplications still recurses
        /// into their children.
        /// </summary>
        private bool IsApplicationEntry(DirectoryEntry entry)
        {
            string schemaClassName = entry.SchemaClassName;
            return (schemaClassName == "IIsWebDirectory" || schemaClassName == "IIsWebVirtualDir") && entry.Properties.Count > 0;
        }

        // IIS 7
        private void PopulateAppPoolInfo7()
        {
            // On this path sites are added with a null port, so keys are never port-suffixed. The
            // first application of each site supplies its default pool, so a site with no
            // applications is never added. Plain SiteInfo is used, so pool ids keep their original
            // case.
            try
            {
                ServerManager iisManager = new ServerManager();
                foreach (ApplicationPool appPool in iisManager.ApplicationPools)
                {
                    long maxProcesses = appPool.ProcessModel.MaxProcesses;
                    Log.Debug($"AppPool: {appPool.Name} MaxProcesses: {maxProcesses}");
                    if (maxProcesses > 1)
                    {
                        _webGardenAppPools.Add(appPool.Name, null);
                    }
                }

                foreach (Site webSite in iisManager.Sites)
                {
                    SiteInfo siteInfo = null;
                    foreach (Application app in webSite.Applications)
                    {
                        if (siteInfo == null)
                        {
                            siteInfo = new SiteInfo(app.ApplicationPoolName);
                            AddSiteInfo(webSite.Name, null, siteInfo);
                        }
                        siteInfo.AddApplication(app.Path, app.ApplicationPoolName);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Warn("Could not populate app pool info: " + e);
            }
        }

        /// <summary>
        /// A later call with the same key replaces the earlier SiteInfo.
        /// </summary>
        private void AddSiteInfo(string siteName, string port, SiteInfo info)
        {
            if (port != null)
            {
                Log.Debug($"Adding site info for site: {siteName} AppPool: {info.AppPoolId} Port: {port}");
            }
            else
            {
                Log.Debug($"Adding site info for site: {siteName} AppPool: {info.AppPoolId}");
            }

            string key = GenerateSiteInfoKey(siteName, port);
            _siteNameToInfo[key] = info;
        }

        /// <summary>
        /// A missing site is logged at info level and reported as null rather than thrown.
        /// </summary>
        private SiteInfo GetSiteInfo(string siteName, string port)
        {
            string key = GenerateSiteInfoKey(siteName, port);
            SiteInfo result;
            if (_siteNameToInfo.TryGetValue(key, out result))
            {
                return result;
            }
            else
            {
                if (port != null)
                {
                    Log.Info($"No Site information for site: {siteName} Port: {port}");
                } 
                else
                {
                    Log.Info($"No Site information for site: {siteName}");
                }
                return null;
            }
        }

        /// <summary>
        /// For "Shop" with port "80" the key is "shop", or "shop:80" when "shop" is duplicated; a
        /// null port never adds a suffix.
        /// </summary>
        private string GenerateSiteInfoKey(string siteName, string port)
        {
            string key = siteName.ToLower();
            if (port != null && _duplicateSiteNames.ContainsKey(key))
            {
                key = key + ":" + port;
            }

            return key;
        }


        // Used for testing
        public override string ToString()
        {
            // Writes each key followed by that SiteInfo's own dump of its default pool and
            // applications.
            StringBuilder sb = new StringBuilder();
            foreach (string site in _siteNameToInfo.Keys)
            {
                sb.AppendLine("Site = " + site);
                SiteInfo info = _siteNameToInfo[site];
                sb.Append(info);
            }
            return sb.ToString();
        }

        // Used instead of Tuple because this code is between 3.5 and 4.0
        public struct SiteNameAndAppName
        {
            public SiteNameAndAppName(string siteName, string appName)
            {
                SiteName = siteName;
                AppName = appName;
            }

            public string SiteName { get; }
            public string AppName { get; }
        }

        private class IISSiteFinderForAspNetCore
        {
            /// <summary>
            /// Pool names are compared case-insensitively, and the first application in that pool
            /// whose configuration has the ASP.NET Core V2 handler and an in-process hosting model
            /// wins. A configuration error on one application is logged and the scan continues.
            /// With no match, or if ServerManager fails, the fixed "Unknown Site" and "/Unknown
            /// Path" pair is returned.
            /// </summary>
            public static SiteNameAndAppName Find(string appPool)
            {
                try
                {
                    ServerManager serverManager = new ServerManager();
                    foreach (Site site in serverManager.Sites)
                    {
                        foreach (Application app in site.Applications)
                        {
                            if (string.Compare(appPool, app.ApplicationPoolName, true) == 0)
                            {
                                try
                                {
                                    Microsoft.Web.Administration.Configuration configuration = app.GetWebConfiguration();
                                    if (HasAspNetCoreHandler(configuration) && IsInprocessAspNetCore(configuration))
                                    {
                                        return new SiteNameAndAppName(site.Name, app.Path);
                                    }
                                }
                                catch (Exception e)
                                {
                                    Log.Error($"Exception getting Web Configuration for {site.Name}{app.Path}.\n{e}.\n Will continue probing remaining sites.");
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error($"Exception retrieving site name and application path:\n{e}");
                }

                // It is OK to return Unknown here because we will have logged details in the two cases when this happens
                return new SiteNameAndAppName("Unknown Site", "/Unknown Path");
            }

            /// <summary>
            /// True when any handler's modules attribute contains the module name as a
            /// case-sensitive substring; handlers without a string value are passed over.
            /// </summary>
            private static bool HasAspNetCoreHandler(Microsoft.Web.Administration.Configuration configuration)
            {
                ConfigurationElement handlersElement = configuration.GetSection("system.webServer/handlers");
                ConfigurationElementCollection handlers = handlersElement.GetCollection();
                foreach (ConfigurationElement element in handlers)
                {
                    if (element.GetAttribute("modules").Value is string modules)
                    {
                        if (modules.Contains("AspNetCoreModuleV2"))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// The hosting model is compared case-insensitively; a missing value yields false.
            /// </summary>
            private static bool IsInprocessAspNetCore(Microsoft.Web.Administration.Configuration configuration)
            {
                ConfigurationElement element = configuration.GetSection("system.webServer/aspNetCore");
                ConfigurationAttribute hostingModelAttribute = element.GetAttribute("hostingModel");
                return string.Equals("inprocess", hostingModelAttribute.Value?.ToString(), StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Holds a site's default pool and a map from lower-cased application path to pool id; the
        /// default pool is kept apart from the map.
        /// </summary>
        public class SiteInfo
        {
            private readonly string _appPoolId;
            private readonly Dictionary<string, string> _applications;

            public SiteInfo(string appPoolId)
            {
                _appPoolId = appPoolId;
                _applications = new Dictionary<string, string>();
            }

            public string AppPoolId => _appPoolId;

            /// <summary>
            /// Virtual so Iis6SiteInfo can lower-case pool ids; adding the same path twice keeps
            /// the last pool id.
            /// </summary>
            public virtual void AddApplication(string appName, string appPoolId)
            {
                Log.Debug($"Adding application: {appName} AppPool: {appPoolId}");
                _applications[appName.ToLower()] = appPoolId;
            }

            /// <summary>
            /// The path is lower-cased to match the stored keys; an unknown path gives null rather
            /// than the site's default pool.
            /// </summary>
            public string GetAppPoolIdForApplication(string appName)
            {
                string result;
                if (_applications.TryGetValue(appName.ToLower(), out result))
                {
                    return result;
                }
                else
                {
                    return null;
                }
            }

            // used for testing
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Default App Pool = " + _appPoolId);
                foreach (string appName in _applications.Keys)
                {
                    string appPoolId = _applications[appName];
                    sb.Append("App " + appName);
                    sb.AppendLine(" = " + appPoolId);
                }
                return sb.ToString();
            }

            // This returns a collection of app pool Ids for applications under the current appName.  We de-dupe the list of
            // app pool ids so the metric creator doesn't have to worry about reporting twice for the same app pool.
            public ICollection<string> GetAppPoolIdsForChildApplication(string appName)
            {
                // Apps match when their path is strictly longer than appName and starts with it.
                // With apps "/shop/api" and "/shop/img" both in pool "B", appName "/Shop" yields
                // just "B", while "/" matches every app except the root.
                string appNameAsLower = appName.ToLower();
                Dictionary<string, object> resultSet = new Dictionary<string, object>();

                foreach (string key in _applications.Keys)
                {
                    if (key.Length > appNameAsLower.Length && key.StartsWith(appNameAsLower))
                    {
                        string appPoolId = _applications[key];
                        if (!resultSet.ContainsKey(appPoolId))
                        {
                            resultSet[appPoolId] = null;
                        }
                    }
                }

                return resultSet.Keys;
            }
        }

        /// <summary>
        /// Lower-cases the default pool in the constructor and every application pool through
        /// AddApplication, so all pool ids held for an IIS 6 site are lower case.
        /// </summary>
        public class Iis6SiteInfo : SiteInfo
        {
            public Iis6SiteInfo(string appPoolId) : base(appPoolId.ToLower())
            {
            }

            // lower cases IIS 6 app pool Ids
            public override void AddApplication(string appName, string appPoolId)
            {
                base.AddApplication(appName, appPoolId.ToLower());
            }
        }
    }
}
