using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
	/// <summary>
	/// Disabling header generator.
	/// </summary>
	[NodePropertyListener(id = "DisablingHeaderGenerator")]
	public class DisablingHeaderGenerator : IConfigChannelRegistrationCompleteListener
	{
		private string disablingHeaderWithDetails = "notxdetect=true";
		/// <summary>
		/// Volatile so that getDisablingHeader, which reads without a lock, sees the latest header
		/// written by a setter or callback on another thread.
		/// </summary>
		private volatile string disablingHeader = "notxdetect=true";
		private bool enabledHeaderWithDetails = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="DisablingHeaderGenerator"/> class.
		/// </summary>
		/// <param name="configurationChannel">Config Channel.</param>
		/// <param name="configManager">Config Manger.</param>
		public DisablingHeaderGenerator(IConfigurationChannel configurationChannel, IConfigManager configManager)
		{
			configManager.registerConfigPropertyChangeListener(this);
			configurationChannel.registerRegistrationCompleteListener(this);
			configurationChannel.registerControllerGuidUpdateListener(this);

			// If the channel is already registered when this object is built, the header is built
			// here instead of waiting for the callback.
			if (configurationChannel.isRegistered())
			{
				registrationComplete(configurationChannel);
			}
		}

		/// <summary>
		/// Gets the disabling header.
		/// </summary>
		/// <returns>Disabling header.</returns>
		public virtual string getDisablingHeader()
		{
			return disablingHeader;
		}

		/// <summary>
		/// Configure if the header include details.
		/// </summary>
		/// <param name="enabled">Enabled if true, disabled otherwise.</param>
		[NodeProperty(key = "tx-disabling-header-details-enabled", defaultValue = "true", description = "tx-disabling-header-details-enabled")]
		public virtual void setEnabledHeaderWithDetails(bool enabled)
		{
			enabledHeaderWithDetails = enabled;

			if (enabledHeaderWithDetails)
			{
				disablingHeader = disablingHeaderWithDetails;
			}
			else
			{
				// Turning details off drops back to the plain header, even after registration.
				disablingHeader = "notxdetect=true";
			}
		}

		/// <summary>
		/// Callback function when the registration complete, it will regenerate the disable header.
		/// </summary>
		/// <param name="configChannel">Config Channel.</param>
		public virtual void registrationComplete(IConfigurationChannel configChannel)
		{
			// Gives "notxdetect=true*ctrlguid=G*appId=A*nodeid=N*cidfrom=C", with each value taken
			// from the channel.
			StringBuilder builder = new StringBuilder("notxdetect=true");
			builder.Append("*").Append("ctrlguid").Append("=").Append(configChannel.getControllerGUID());
			builder.Append("*").Append("appId").Append("=").Append(configChannel.getApplicationID());
			builder.Append("*").Append("nodeid").Append("=").Append(configChannel.getNodeIDString());
			builder.Append("*").Append("cidfrom").Append("=").Append(configChannel.getComponentIDString());
			// Built fully before being assigned, so readers never see a partly built header.
			disablingHeaderWithDetails = builder.ToString();

			// While details are off, the string is kept ready for a later switch but not sent.
			if (enabledHeaderWithDetails)
			{
				disablingHeader = disablingHeaderWithDetails;
			}
		}
	}
}
