/*
 * Fetches the host's IP addresses synchronously in run through DefaultIPAddressResolverHelper and
 * keeps them for getIPAddresses.
 */
using AlviRel.Coordinator;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.transactiondefinition.config.xml.http.servlet;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.logging;

namespace com.alvirel.ee.agent.resolver
{
	public class DefaultIPAddressResolver : ADefaultResolver, IIPAddressResolver
	{
		public DefaultIPAddressResolver(vr logger) : base(logger)
		{
		}

		public override string getName()
		{
			return we.o(737631656, 1, 3);
		}

		public virtual string[] getIPAddresses()
		{
			return this.hostIPAddresses;
		}

		public override bool resolveAsync()
		{
			return false;
		}

		public override void cleanUpAfterRun()
		{
		}

		public override void run()
		{
			logger.debug(this.getName() + we.o(737629530, 4, 5));
			this.hostIPAddresses = DefaultIPAddressResolverHelper.determineIPAddresses(logger);
			// Addresses are logged only when at least one was found.
			if (this.hostIPAddresses != null && this.hostIPAddresses.Length > 0) {
				logger.info(this.getName() + yi.l(null, 1289248083, '\u00D7', 7) + vx.xr<string>(this.hostIPAddresses) + 
				CoordinatorService.uf.d(5, 1880734192, null));
			}
			logger.debug(this.getName() + we.o(737630041, 6, 3));
		}

		public override bool resolutionSucceeded()
		{
			// Success means only that the helper returned an array; an empty array still counts,
			// while null, or run not yet called, does not.
			bool result = !(this.hostIPAddresses == null);
			return result;
		}

		public override void cancelResolution()
		{
		}

		/// <summary>
		/// Stays null until run stores the helper's result.
		/// </summary>
		private string[] hostIPAddresses;
	}
}
