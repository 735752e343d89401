/*
 * Collects the IPv4 unicast addresses of every network interface on the machine as strings,
 * skipping those not marked DNS eligible. An exception anywhere in the enumeration ends the scan,
 * is logged, and the addresses gathered so far are returned, so the result is never null but may
 * be empty.
 */
using com.alvirel.ee.util.logging;
using com.alvirel.ee.agent.util.log4j;

namespace com.alvirel.ee.agent.resolver
{
    using System;
    using System.Collections.Generic;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;


    public class DefaultIPAddressResolverHelper
    {
        public static string[] determineIPAddresses(IADLogger logger)
        {
            IList<string> addresses = new List<string>();

            try
            {
                IPAddressInformation information;
                NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
                for (int i = 0; i < interfaces.Length; ++i)
                {
                    NetworkInterface netface = interfaces[i];
                    foreach (UnicastIPAddressInformation unicast in netface.GetIPProperties().UnicastAddresses)
                    {
                        information = unicast;
                        // Only InterNetwork (IPv4) addresses pass; IPv6 entries are skipped.
                        if (information.Address.AddressFamily != AddressFamily.InterNetwork)
                        {
                            continue;
                        }
                        // Drops addresses the system marks as unsuitable for DNS registration.
                        if (!information.IsDnsEligible)
                        {
                            continue;
                        }
                        addresses.Add((information.Address).ToString());
                    }
                }
            }
            catch (Exception e)
            {
                logger.info("Exception determining remote ip addresses" + e);
            }

            // The cast holds because addresses was created as a List<string>.
            return ((List<string>)addresses).ToArray();
        }
    }
}
