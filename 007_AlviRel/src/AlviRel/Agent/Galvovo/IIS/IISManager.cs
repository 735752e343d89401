using System;
using System.Reflection;
using AlviRel.Agent.Galvovo.IIS;
using AlviRel.Agent.Galvovo.Registry;
using AlviRel.Infrastructure.Common.Logging;

namespace AlviRel.Agent.Galvovo.IIS {
    /// <summary>
    ///     Manages the IIS Management tool for the SBRM product.
    /// </summary>
    public class IISManager {
        private static readonly object Semaphore = new object();

        private static Logger _logger;
        private static volatile IIIsManager iisManager;
        private static bool badIISInstall;

        /// <summary>
        ///     Default constructor.
        /// </summary>
        private IISManager() {
        }

        /// <summary>
        ///     Returns the IISManager object, lazily instantiated with synchronization 	
        /// </summary>
        /// <remarks>
        ///     This method does not use double checked locking because the underlying variable is declared volatile.  For more
        ///     information see:  http://msdn.microsoft.com/en-us/library/ms998558.aspx
        /// </remarks>
        public static IIIsManager Instance {
            get {
                // Not worried about locking the test because the underlying field is declared volatile */
                // see http://msdn.microsoft.com/en-us/library/afks9w8f(v=vs.80).aspx
                if (iisManager == null && badIISInstall == false) {
                    try {
                        // Two threads can both pass the null test, so CreateIIS may run more than
                        // once; the lock only keeps those runs from overlapping.
                        lock (Semaphore) {
                            CreateIIS();
                        }
                    }
                    catch (Exception e) {
                        // Running .NET on a system that doesn't have IIS installed, OK
                        // Running .NET on a system that does have IIS but the Management tool (ClassID) isn't registered
                        badIISInstall = true;
                        // A failure here is expected on machines without IIS or its management
                        // assembly, so it is only a warning.
                        Logger.LogWarning("{0} The IIS Management tool may not be installed correctly.", e.Message);
                    }
                }

                return iisManager;
            }
        }

        /// <summary>
        ///     We use this to determine if we were able to get an IISManager object.
        /// </summary>
        /// <returns>True if we were able to detect IIS, false if otherwise.</returns>
        public static bool IISDetected {
            // Triggers creation on first use.
            get { return Instance != null; }
        }

        /// <summary>
        ///     Gets the Logger
        /// </summary>
        private static Logger Logger {
            get { return _logger ?? (_logger = new Logger("AlviRel.Galvovo.IIS", "IISManager")); }
        }

        /// <summary>
        ///     Creates an instance of the IIIsManager class that is determined by the version number
        /// </summary>
        /// <exception cref="System.IO.FileNotFoundException">
        ///     Thrown when the IIS Management tool assembly is not updated per the AlviRel
        ///     Software Dependencies document.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        ///     Thrown when the version of IIS on this machine is not supported.
        ///     See the AlviRel Software Dependencies document for more information on supported versions of IIS.
        /// </exception>
        private static void CreateIIS() {
            var majorVersion = WindowsRegistryConfigurationHandling.GetIISMajorVersion();

            // Versions below 6 fall through to the unsupported warning and leave the manager null.
            if (majorVersion == 6) {
                iisManager = new IIS6Manager();
            } else if (majorVersion >= 7) {
                // Log a warning if we've got a version we don't know about
                if (majorVersion > 10) {
                    Logger.LogWarning(
                        "The installed version of IIS may not be fully supported. IIS Version installed is: IIS " +
                        majorVersion);
                }
                // Loading the assembly here makes a missing Microsoft.Web.Administration fail
                // inside Instance's catch, before any IIS7 type is used.
                Assembly assembly = Assembly.Load(
                    "Microsoft.Web.Administration, Version=7.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
                if (assembly == null) {
                    Logger.LogWarning("Cannot find IIS 7.0 Management tool.");
                    return;
                }

                // The manager stays null if Assembly.Load fails, and the catch in Instance marks
                // the install as bad.
                iisManager = new IIS7Manager();
            } else {
                Logger.LogWarning("The installed version of IIS is not supported. IIS Version installed is: IIS " +
                                  majorVersion);
            }
        }
    }
}
