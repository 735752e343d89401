using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using AlviRel.Log;
using AlviRel.Common.Translation;
using AlviRel.Common.Utilities;

namespace com.alvirel.ee.agent.resolver {
	public class DefaultIPAddressResolverHelper {

		/**
		 * Determine the IP addresses of the local host.
		 *
		 * @param logger the logger.
		 * @return array of IP address strings.
		 */
		public static string[] determineIPAddresses(ILogger logger) {
			// Declared outside the try so that an exception partway through still returns the
			// addresses already collected.
			List<string> addresses = new List<string>();
			try {
				foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces()) {
					foreach (UnicastIPAddressInformation unicastIPInfo in networkInterface.GetIPProperties().UnicastAddresses) {
						// IPv6 addresses are skipped by the AddressFamily check before eligibility
						// is tested.
						if(unicastIPInfo.Address.AddressFamily == AddressFamily.InterNetwork && IsDnsEligible(unicastIPInfo, logger)) {
							addresses.Add(unicastIPInfo.Address.ToString());
						}
					}
				}
			} catch (Exception e) {
				logger.Info($"Could not determine IP addresses: {e}");
			}
			return addresses.ToArray();
		}
		
		/// <summary>
		/// Static and shared by all calls; once set to true it is never reset, so the platform
		/// check is made only once.
		/// </summary>
		private static bool dns_eligible_platform_exception = false;
		private static bool IsDnsEligible(UnicastIPAddressInformation ip, ILogger logger) {
			if(dns_eligible_platform_exception) {
				return IsStringDnsEligible(ip.Address.ToString());
			}

            if (OsPlatformUtils.IsWindows) {
				return ip.IsDnsEligible;
			} else {
				logger.Debug($"IsDnsEligible not available on current platform. Will use manual filter moving forward to check if {ip.Address} is usable for DNS.");

				// IsDnsEligible is not usable on this platform, so use our own filter from now on.
				dns_eligible_platform_exception = true;
				return IsStringDnsEligible(ip.Address.ToString());
			}

		}

		protected static bool IsStringDnsEligible(string addr) {
			switch (addr) {
				case "0.0.0.0":
				case "255.255.255.255":
					return false;
				default:
					if (addr != null && (addr.StartsWith("127.") || addr.StartsWith("169.254."))) {
						return false;
					}
					break;
			}
			return true;
		}
	}

}
