namespace AlviRel.Agent.Galvovo.IIS
{
    using Infrastructure.Common.Logging;
    using Infrastructure.Common;
    using Model.IIS;
    using Model.IIS.IIS6;
    using Properties;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Management;

    /// <summary>
    /// Manages the state of IIS as well as makes IIS 6 configuration queries
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "The ManagementClass is disposed in the using statement.  Why isn't FxCop seeing this?")]
    internal class IIS6Manager : IIIsManager
    {
        private const string ServiceNameW3SVC = "W3SVC";

        private static Logger _logger;

        /// <summary>
        /// Never filled in this class; both StartIIS and StopIIS only clear it.
        /// </summary>
        private readonly List<ManagementObject> stoppedApPools = new List<ManagementObject>();

        private IEnumerable<IIISSite> sites;

        /// <summary>
        /// Gets the Logger
        /// </summary>
        private static Logger Logger
        {
            get
            {
                return _logger ?? (_logger = new Logger("AlviRel.Galvovo.AgentConfiguration", "IIS"));
            }
        }

        /// <summary>
        /// Gets the Version this manager is tied to.
        /// </summary>
        public int Version => 6;

        /// <summary>
        /// Gets the AppPoolAccounts on this machine.IIS 6 currently does not contain
        /// an AppPool account to add.
        /// </summary>
        public IEnumerable<string> AppPoolAccounts => new string[] { };

        /// <summary>
        /// Gets the App Pool identity group that needs to be updated on.
        /// </summary>
        public string AppPoolIdentityGroup => "IIS_WPG";

        /// <summary>
        /// Gets the list of sites that IIS knows about at this point in time.
        /// </summary>
        public IEnumerable<IIISSite> Sites => this.sites ?? (this.sites = RetrieveSites());


        /// <summary>
        /// Gets the model doesn't allow for traversing IIS site nodes deeper than 6 levels,
        /// because that is what IIS 6 supports.
        /// </summary>
        public uint IISModelTraversingDeepth { get; private set; }

        /// <summary>
        /// Starts IIS on the machine by starting the IIS Admin Service.
        /// </summary>
        /// <returns>ExtendedOperationResult object describing how the operation fared</returns>
        public ExtendedOperationResult StartIIS()
        {
            // Only W3SVC is started; unlike IIS7Manager, no list of stopped services is kept.
            var eor = new ExtendedOperationResult();
            eor.AddInformation(Resources.IISManager_StartingIIS);
            eor.AddResult(WindowsServiceUtils.StartService(ServiceNameW3SVC));
            eor.AddPositiveAcknowledgement(Resources.IISManager_StartedIIS);
            // Cleared after the start so a later StopIIS starts from an empty list.
            this.stoppedApPools.Clear();
            return eor;
        }

        /// <summary>
        /// Stops IIS on the machine using the IIS ADSI API.
        /// </summary>
        /// <returns>ExtendedOperationResult object describing how the operation fared</returns>
        public ExtendedOperationResult StopIIS()
        {
            var eor = new ExtendedOperationResult();
            this.stoppedApPools.Clear();
            eor.AddInformation(Resources.IISManager_StoppingIIS);
            eor.AddResult(WindowsServiceUtils.StopService(ServiceNameW3SVC));
            eor.AddPositiveAcknowledgement(Resources.IISManager_StoppedIIS);
            return eor;
        }

        /// <summary>
        /// Clean up the registry after a previous crash of the galvovo process.
        /// IIS 6 does not have any such keys that need to be removed, at this time.
        /// </summary>
        /// <returns>ExtendedOperationResult object describing how the operation fared</returns>
        public ExtendedOperationResult Cleanup()
        {
            var eor = new ExtendedOperationResult();
            // Strips profiler variables from the W3SVC environment; the result is always an empty
            // result object.
            WindowsServiceUtils.CleanUPService(ServiceNameW3SVC);

            return eor;
        }

        /// <summary>
        /// Retrieves the sites listed in the MicrosoftIISv2 namespace.
        /// </summary>
        /// <returns>An array of IIS object Model Elements.</returns>
        private static IEnumerable<IIISSite> RetrieveSites()
        {
            var sites = new List<IIS6Site>();
            Logger.LogDebug(LoggingResources.ResourceManager, "IIS6Manager_RetrieveSitesStarting");
            try
            {
                ConnectionOptions options = SetUpAuthorization();

                // PacketPrivacy with impersonation and privileges enabled, set up by
                // SetUpAuthorization, is applied before Connect.
                var mgmtPath = new ManagementScope(@"\\localhost\root\MicrosoftIISV2", options);
                mgmtPath.Connect();

                // get the Sites from IIS
                var mgmtQuery = new ObjectQuery("SELECT * FROM IIsWebServerSetting");
                var mgmtSearcher = new ManagementObjectSearcher(mgmtPath, mgmtQuery);

                // find all IIS Sites
                foreach (ManagementObject iisSite in mgmtSearcher.Get())
                {
                    var site = new IIS6Site(iisSite);
                    Logger.LogDebug(LoggingResources.ResourceManager, "IIS6Manager_RetrieveSitesAddedIISSite", site.Name);
                    sites.Add(site);
                }
            }
            catch (Exception e)
            {
                // A failure partway keeps the sites built so far rather than returning none.
                Logger.LogException(e);
            }

            Logger.LogDebug(LoggingResources.ResourceManager, "IIS6Manager_RetrieveSitesCompleted", sites.Count.ToString(CultureInfo.InvariantCulture));
            return sites.ToArray();
        }
        
        private static ConnectionOptions SetUpAuthorization()
        {
            return new ConnectionOptions
            {
                Authentication = AuthenticationLevel.PacketPrivacy,
                EnablePrivileges = true,
                Impersonation = ImpersonationLevel.Impersonate
            };
        }
    }
}
