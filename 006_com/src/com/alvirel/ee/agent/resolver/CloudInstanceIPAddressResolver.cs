/*
 * Resolves the machine's IP addresses by asking a CloudInstanceDataWebServiceResolverHelper for a
 * WebServiceResponse. Each non-blank entry of its ipAddresses is copied into a list guarded by
 * ipAddressLock. addIPAddress, resolutionSucceeded and getIPAddresses touch the list only inside
 * that lock, so a caller on another thread sees either no list or the list after a complete add.
 * The list stays null until the first usable address arrives, and resolutionSucceeded reports on
 * exactly that. Cancellation and cleanup are passed on to the helper.
 */
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.agent.resolver
{
    /// <summary>
    /// Base class for cloud-hosted virtual machine IP address resolvers.
    /// Resolves the IP addresses of the VM through a web service resolver helper.
    /// </summary>
    public class CloudInstanceIPAddressResolver : IIPAddressResolver
    {
        protected internal readonly com.alvirel.ee.util.logging.vr logger;

        // Web service resolver helper
        private readonly CloudInstanceDataWebServiceResolverHelper cloudInstanceDataWebServiceResolverHelper;

        // Sync lock used when reading/writing the IP address set
        private readonly object ipAddressLock = new object();

        private com.alvirel.ee.util.csspecific.collections.no<string> ipAddressList;

        public CloudInstanceIPAddressResolver(com.alvirel.ee.util.logging.vr logger)
        {
            this.logger = logger;
            // This is assigned before cleanUpAfterRun is called. Because cleanUpAfterRun is
            // virtual, a subclass override runs here before the subclass's own constructor body.
            this.cloudInstanceDataWebServiceResolverHelper = new CloudInstanceDataWebServiceResolverHelper(this, logger);
            cleanUpAfterRun();
        }

        public virtual string getName()
        {
            return "Cloud Instance IP Address Resolver";
        }

        public virtual bool resolveAsync()
        {
            return true;
        }

        public virtual void cancelResolution()
        {
            cloudInstanceDataWebServiceResolverHelper.l();
        }

        public virtual void cleanUpAfterRun()
        {
            cloudInstanceDataWebServiceResolverHelper.i();
        }

        public virtual bool resolutionSucceeded()
        {
            lock (ipAddressLock)
            {
                // A null list means no non-blank address has been added yet, so an empty or
                // all-blank response counts as not succeeded.
                return ipAddressList != null;
            }
        }

        public virtual string[] getIPAddresses()
        {
            lock (ipAddressLock)
            {
                // Returns null rather than an empty array when nothing was resolved. The target
                // array is sized to Count while the lock is held, so a concurrent add cannot
                // change the count in between.
                return ipAddressList != null ? vx.n<string>(ipAddressList, new string[ipAddressList.Count]) : null;
            }
        }

        public virtual void run()
        {
            object data = null;
            logger.debug(getName() + " Starting run...");
            try
            {
                data = cloudInstanceDataWebServiceResolverHelper.j(false, true);

                // A null or non-response result is ignored, so resolutionSucceeded stays false
                // unless an earlier run already added addresses.
                if (data is CloudInstanceDataWebServiceResolverHelper.WebServiceResponse)
                {
                    if ((data as CloudInstanceDataWebServiceResolverHelper.WebServiceResponse).ipAddresses != null)
                    {
                        string[] ipAddresses = (string[])(data as CloudInstanceDataWebServiceResolverHelper.WebServiceResponse).ipAddresses;
                        for (int i = 0; i < ipAddresses.Length; i++)
                        {
                            // Catch non String objects being in the array
                            addIPAddress(ipAddresses[i] as string);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                logger.error("Failure while resolving " + getName() + ".", e);
            }
            finally
            {
                logger.debug(getName() + " Completed run.");
            }
        }

        // Helper method to add a non-blank IP address to the set stored in memory
        private void addIPAddress(string ipAddress)
        {
            if (ipAddress == null)
            {
                return;
            }
            else if (ipAddress.Trim().Length <= 0)
            {
                return;
            }

            lock (ipAddressLock)
            {
                if (ipAddressList == null)
                {
                    // The list is created lazily on the first accepted address, so that null keeps
                    // meaning nothing was found.
                    ipAddressList = vx.xt<string>(3) as com.alvirel.ee.util.csspecific.collections.no<string>;
                }

                logger.info(getName() + " found IP address: " + ipAddress + ".");

                ipAddressList.vv(ipAddress);
            }
        }
    }
}
