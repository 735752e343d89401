using AlviRel.Agent.Galvovo.Model.IIS;
using AlviRel.Agent.Galvovo.Model.IIS.IIS7;
using AlviRel.Properties;
using AlviRel.Infrastructure.Common.Logging;
using AlviRel.Infrastructure.Common;
using Microsoft.Web.Administration;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;

namespace AlviRel.Agent.Galvovo.IIS {
    /// <summary>
    ///     Manages the state of IIS as well as makes IIS 7 configuration queries
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Can't be disposable")]
    internal class IIS7Manager : IIIsManager {
        private const string ServiceNameW3SVC = "W3SVC";
        /// <summary>
        /// WAS is stopped last and, through the reversed list, started first, since the other
        /// services listed here depend on it.
        /// </summary>
        private const string ServiceNameWAS = "WAS";
        private const string NetMsmqListenerAdapterServiceName = "NetMsmqActivator";
        private const string NetPipeListenerAdapterServiceName = "NetPipeActivator";
        private const string NetTcpListenerAdapterServiceName = "NetTcpActivator";
        /// <summary>
        /// Only the starting capacity of the stopped-services list; it matches the five services
        /// StopIIS can stop.
        /// </summary>
        private const int DefaultCountOfWasDependingServices = 5;
        private static Logger _logger;

        private readonly List<AppPool> stoppedApPools;

        private readonly List<string> stoppedWindowsServices;

        private IEnumerable<string> appPoolAccounts;

        private IEnumerable<IIISSite> sites;

        /// <summary>
        ///     Gets the Logger
        /// </summary>
        private static Logger Logger => _logger ?? (_logger = new Logger("AlviRel.Galvovo.AgentConfiguration", "IIS"));

        /// <summary>
        ///     Constructor for the IIS7Manager
        /// </summary>
        public IIS7Manager() {
            stoppedApPools = new List<AppPool>();
            // Records which services StopIIS actually stopped, so StartIIS restarts only those.
            stoppedWindowsServices = new List<string>(DefaultCountOfWasDependingServices);
        }

        /// <summary>
        ///     Gets the Version this manager is tied to.
        /// </summary>
        public int Version => 7;

        /// <summary>
        ///     Gets the AppPoolAccounts on this machine.
        /// </summary>
        public IEnumerable<string> AppPoolAccounts => appPoolAccounts ?? (appPoolAccounts = RetrieveAppPoolAccounts());

        /// <summary>
        ///     Gets the App Pool identity group that needs to be updated on.
        /// </summary>
        public string AppPoolIdentityGroup => "IIS_IUSRS";

        /// <summary>
        ///     Gets the list of sites that IIS knows about at this point in time.
        /// </summary>
        public IEnumerable<IIISSite> Sites => sites ?? (sites = RetrieveSites());

        /// <summary>
        ///     IIS 7 can go past 5 levels down if we need it to, so this
        ///     allows us to control the depth of our traversal.
        /// </summary>
        public uint IISModelTraversingDeepth { get; private set; }

        /// <summary>
        ///     Starts IIS on the machine by starting the W3SVC and WAS Windows Services.
        /// </summary>
        /// <returns>ExtendedOperationResult object describing how the operation fared</returns>
        public ExtendedOperationResult StartIIS() {
            var eor = new ExtendedOperationResult();
            eor.AddInformation(Resources.IISManager_StartingIIS);
            eor.AddResult(StartWindowsServices());
            eor.AddPositiveAcknowledgement(Resources.IISManager_StartedIIS);
            return eor;
        }

        /// <summary>
        ///     Stops IIS on the machine by stopping the W3SVC and WAS Windows Services.
        /// </summary>
        /// <returns>ExtendedOperationResult object describing how the operation fared</returns>
        public ExtendedOperationResult StopIIS() {
            var eor = new ExtendedOperationResult();
            // Cleared first so a repeated stop does not restart services from an earlier call.
            stoppedApPools.Clear();
            stoppedWindowsServices.Clear();
            eor.AddInformation(Resources.IISManager_StoppingIIS);

            // Listener adapters go down first, then W3SVC, then WAS last, since WAS is what they
            // depend on.
            eor.AddResult(StopWindowsService(NetMsmqListenerAdapterServiceName));
            eor.AddResult(StopWindowsService(NetPipeListenerAdapterServiceName));
            eor.AddResult(StopWindowsService(NetTcpListenerAdapterServiceName));
            eor.AddResult(StopWindowsService(ServiceNameW3SVC));
            eor.AddResult(StopWindowsService(ServiceNameWAS));

            eor.AddPositiveAcknowledgement(Resources.IISManager_StoppedIIS);
            return eor;
        }

        /// <summary>
        ///     Clean up the registry after a previous crash of the galvovo process.
        /// </summary>
        /// <returns>ExtendedOperationResult object describing how the operation fared</returns>
        public ExtendedOperationResult Cleanup() {
            var eor = new ExtendedOperationResult();
            // Same five services as StopIIS; each has stale profiler entries removed from its
            // registry environment.
            WindowsServiceUtils.CleanUPService(NetMsmqListenerAdapterServiceName);
            WindowsServiceUtils.CleanUPService(NetPipeListenerAdapterServiceName);
            WindowsServiceUtils.CleanUPService(NetTcpListenerAdapterServiceName);
            WindowsServiceUtils.CleanUPService(ServiceNameW3SVC);
            WindowsServiceUtils.CleanUPService(ServiceNameWAS);

            return eor;
        }

        private static IEnumerable<string> RetrieveAppPoolAccounts() {
            // Used as a set so an account shared by several pools is returned once.
            var accounts = new Dictionary<string, bool>();

            try {
                var serverManager = new ServerManager();
                foreach (var pool in serverManager.ApplicationPools) {
                    // Only pools running as a specific user give an account; built-in identities
                    // are skipped.
                    if (pool.ProcessModel.IdentityType == ProcessModelIdentityType.SpecificUser) {
                        accounts[pool.ProcessModel.UserName] = true;
                    }
                }
            } catch (Exception e) {
                Logger.LogException(e);
            }

            return new List<string>(accounts.Keys).ToArray();
        }

        private static IEnumerable<IIISSite> RetrieveSites() {
            var sites = new List<IIS7Site>();

            try {
                var sm = new ServerManager();

                foreach (var site in sm.Sites) {
                    var iis7Site = new IIS7Site(site);
                    Logger.LogDebug(LoggingResources.IIS7Manager_RetrieveSitesAddedIISSite, iis7Site.Name);
                    sites.Add(iis7Site);
                }
            } catch (Exception e) {
                Logger.LogException(e);
            }

            // Sites read before a failure are still returned.
            return sites.ToArray();
        }

        private ExtendedOperationResult StartWindowsServices() {
            var eor = new ExtendedOperationResult();
            // Reverse puts WAS first, then W3SVC, then the adapters. The list is reversed in
            // place, so a second StartIIS with no StopIIS between would start them in stop order.
            stoppedWindowsServices.Reverse();

            foreach (var serviceName in stoppedWindowsServices) {
                eor.AddResult(WindowsServiceUtils.StartService(serviceName));
            }

            return eor;
        }

        private ExtendedOperationResult StopWindowsService(string windowsServiceName) {
            var eor = new ExtendedOperationResult();

            // Only running services are stopped and recorded, so StartIIS never starts a service
            // that was already off.
            if (WindowsServiceUtils.IsServiceRunning(windowsServiceName)) {
                eor.AddResult(WindowsServiceUtils.StopService(windowsServiceName));
                AddWindowsServiceNameToStoppedWasDependingWindowsServices(windowsServiceName);
            }

            return eor;
        }

        private void AddWindowsServiceNameToStoppedWasDependingWindowsServices(string windowsServiceName) {
            // Keeps each name once even if StopWindowsService is called twice for it.
            if (!stoppedWindowsServices.Contains(windowsServiceName)) {
                stoppedWindowsServices.Add(windowsServiceName);
            }
        }
    }
}
