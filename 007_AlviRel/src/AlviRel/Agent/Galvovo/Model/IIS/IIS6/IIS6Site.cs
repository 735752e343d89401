/*
 * Wraps one IIS 6 site's WMI object, as found by IIS6Manager's site query, as an IISSite. It reads
 * the display name from ServerComment and the port from the first server binding. Applications
 * come from building an IIS6Application rooted at the site's metabase path; that constructor walks
 * the whole tree, and only the root's children are kept. Errors while building are logged, and the
 * site then gets an empty application array.
 */
namespace AlviRel.Agent.Galvovo.Model.IIS.IIS6
{
    using Properties;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Management;

    /// <summary>
    /// Class that contains sites modeled as IIS 6 Model Elements
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "The ManagementClass is disposed in the using statement.  Why isn't FxCop seeing this?")]
    internal class IIS6Site : IISSite
    {
        /// <summary>
        /// Initializes a new instance of the IIS6Site class.
        /// </summary>
        /// <param name="site">Object from IIS 6 used to find Web Sites.</param>
        public IIS6Site(ManagementObject site)
        {
            PropertyData serverComments = site.Properties["ServerComment"];
            PropertyData serverBindings = site.Properties["ServerBindings"];
            string port = string.Empty;

            // Port stays unset when bindings are missing, are not an object array, or are empty.
            // Only the first binding counts, so a site bound to 80 and then 8080 reports "80".
            if (serverBindings != null && serverBindings.Value != null)
            {
                ManagementBaseObject[] bindings = serverBindings.Value as ManagementBaseObject[];
                if (bindings != null && bindings.Length > 0)
                {
                    PropertyData portData = bindings[0].Properties["Port"];
                    if (portData != null && portData.Value != null)
                    {
                        port = portData.Value.ToString();
                    }
                }
            }

            this.Name = serverComments.Value.ToString();
            if (!string.IsNullOrEmpty(port))
                this.Port = port;

            this.Applications = RetrieveApplications(site);
        }

        #region Public Properties

        /// <summary>
        /// Gets the port the site is hosted on.
        /// </summary>
        public string Port { get; private set; }

        #endregion

        private static IIISSiteChild[] RetrieveApplications(ManagementObject site)
        {
            Logger.LogDebug(LoggingResources.ResourceManager, "IIS6Site_RetrieveApplicationsStarted");
            IIISSiteChild[] applications;

            try
            {
                string sitePath = site.Properties["Name"].Value.ToString();
                var app = new IIS6Application(site.Properties["Name"].Value.ToString(), 
                                              string.Empty, 
                                              "IIS://localhost/" + sitePath, 
                                              string.Empty, 
                                              string.Empty);

                //trim off the top level application (which doesn't currently make sense to us)
                applications = app.Children.ToArray();
            }
            catch (Exception e)
            {
                // An exception anywhere in the recursive build drops any partial tree, so the site
                // still exists but lists no applications.
                Logger.LogException(e);
                applications = new IIISSiteChild[0];
            }
            Logger.LogDebug(LoggingResources.ResourceManager, "IIS6Site_RetrieveApplicationsCompleted", applications.Length.ToString(CultureInfo.InvariantCulture));
            return applications;
        }
    }
}
