/*
 * Runs synchronously and stores whatever DefaultHostIdentifierResolverHelper.determineIPAddresses
 * returns; getIPAddresses hands back that same array.
 */
using AlviRel.Log;

namespace com.alvirel.ee.agent.resolver
{
	/// <summary>
	/// Resolves the host's IP addresses; a null result means resolution failed.
	/// </summary>
	public class DefaultIPAddressResolver : ADefaultResolver, IIPAddressResolver
	{
		/// <summary>
		/// Null until run() sets it.
		/// </summary>
		private string[] hostIPAddresses;

		public DefaultIPAddressResolver(ILogger logger) : base(logger)
		{
		}

		public override string getName()
		{
			return "Default IP Address Resolver";
		}

		public virtual string[] getIPAddresses()
		{
			return hostIPAddresses;
		}

		public override bool resolveAsync()
		{
			return false;
		}

		public override void run()
		{
			logger.Debug($"{getName()} is running");
			hostIPAddresses = DefaultHostIdentifierResolverHelper.determineIPAddresses(logger);
			// An empty array is not logged, yet it still counts as success, because
			// resolutionSucceeded tests only for null.
			if (hostIPAddresses != null && hostIPAddresses.Length > 0)
			{
				// Two addresses are joined as "[first, second]".
				logger.Info($"{getName()} found IP addresses [{string.Join(", ", hostIPAddresses)}]");
			}
			logger.Debug($"{getName()} finished running");
		}

		public override bool resolutionSucceeded()
		{
			return hostIPAddresses != null;
		}
	}
}
