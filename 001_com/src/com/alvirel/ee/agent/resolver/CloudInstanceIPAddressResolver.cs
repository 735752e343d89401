using System;
using AlviRel.Log;
using com.alvirel.ee.agent.resolver;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.resolver {

	/// <summary>
	/// For collecting IP addresses from various marketplace agents such as AWS and Kubernetes
	/// Most marketplace agents connect to a webservice to get data about the host it is running on such as
	/// what Cloud Provider it is running on, host IP address, and more which is why this class is prefixed with 
	/// 'CloudInstance'
	/// </summary>
	public class CloudInstanceIPAddressResolver : IIPAddressResolver, IResolver, IAgentRunnable {

		/// <summary>
		/// logger used for the log statements from this resolver
		/// </summary>
		protected internal readonly ILogger logger;

		/// <summary>
		/// helper class to connect to the data web service 
		/// </summary>
		private readonly com.alvirel.ee.agent.resolver.CloudInstanceDataWebServiceResolverHelper helper;
		
		/// <summary>
		/// Stays null until the first non-blank address arrives, so null means nothing was
		/// resolved. Every read and write goes through resolutionInfoLock.
		/// </summary>
		private ADHashSet<string> ipAddresses;
		private readonly object resolutionInfoLock = new object();

		public CloudInstanceIPAddressResolver(ILogger logger) {
			this.logger = logger;
			this.helper = new CloudInstanceDataWebServiceResolverHelper(this, logger);
			cleanUpAfterRun();
		}

		public virtual string getName() {
			return "Cloud Instance IP Address Resolver";
		}

		public virtual bool resolveAsync() {
			return true;
		}

		public virtual void cancelResolution() {
			helper.cancelResolution();
		}

		public virtual void cleanUpAfterRun() {
			helper.cleanUpAfterRun();
		}

		public virtual bool resolutionSucceeded() {
			lock (resolutionInfoLock) {
				// An empty or failed response leaves the set null, so this is true only once at
				// least one address was kept.
				return ipAddresses != null;
			}
		}

		public virtual string[] getIPAddresses() {
			lock (resolutionInfoLock) {
				// Gives null rather than an empty array when nothing was found.
				return ipAddresses != null ? CollectionHelper.collectionToArray<string>(ipAddresses, new string[ipAddresses.Count]) : null;
			}
		}

		/// <summary>
		/// Main thread for resolving IP addresses for the cloud instance
		/// All cloud instances support querying the data web service for the host IP address
		/// </summary>
		public virtual void run() {
			logger.Debug($"{getName()} is running");

			try {
				var response = helper.connectToDataWebServiceAndParseResponse(false, true);
				if (response != null && response.ipAddresses != null) {
					foreach (var ip in response.ipAddresses) {
						parseIPAddressMetaDataResponse(ip);
					}
				}
			} catch (Exception e) {
				// Logged, not rethrown; addresses kept before the failure still count as a
				// successful resolution.
				logger.Error(e, $"Exception during {getName()} resolution");
			} finally {
				logger.Debug($"{getName()} finished running");
			}
		}

		/// <summary>
		/// expected HTTP response / JSON format for AWS: 
		/// http://169.254.170.2/v2/metadata => { ..  "Networks": [{"NetworkMode":"awsvpc","IPv4Addresses":["10.0.26.24"]}] ...}
		/// </summary>
		/// <param name="ip"> IP address like: `10.0.26.24` </param>
		private void parseIPAddressMetaDataResponse(string ip) {
			// Blank or whitespace-only entries are skipped, but a kept address is stored
			// untrimmed.
			if (ip != null && ip.Trim().Length > 0) {
				lock (resolutionInfoLock) {
					if (ipAddresses == null) {
						ipAddresses = CollectionHelper.createHashSet<string>(3);
					}
					logger.Info($"{getName()} found IP address [{ip}]");
					ipAddresses.add(ip);
				}
			}
		}
	}

}
