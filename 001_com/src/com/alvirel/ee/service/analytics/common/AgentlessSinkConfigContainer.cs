/*
 * Holds connection settings for sending events to an event service. The URL, account name and
 * access key arrive through setters. The trust store and proxy details are read once from the
 * config manager in the constructor. reset clears only the three setter-backed strings and leaves
 * the trust store and proxy values in place.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.httpclient;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.service.analytics.common
{
	public class AgentlessSinkConfigContainer
	{
		private string eventServiceURL;

		private string globalAccountName;

		private string accountAccessKey;
		 
		private KeyStore agentTrustStore;

		private string proxyHost;

		private int proxyPort;

		private string proxyUserName;

		private string proxyPassword;

		public AgentlessSinkConfigContainer(IConfigManager configManager)
		{
			// With a null config manager, or with no proxy credential, these fields keep their
			// defaults: null references and a port of 0.
			if (configManager != null)
			{
				agentTrustStore = configManager.getTrustStore();
				HttpProxyCredential httpProxyCredential = configManager.getIConfigChannel().getHttpProxyCredential();
				if (httpProxyCredential != null)
				{
					proxyHost = httpProxyCredential.getProxyHost();
					proxyPort = httpProxyCredential.getProxyPort();
					proxyUserName = httpProxyCredential.getProxyUserName();
					proxyPassword = httpProxyCredential.getProxyPassword();
				}
			}
		}

		public virtual string getEventServiceURL()
		{
			return eventServiceURL;
		}

		public virtual void setEventServiceURL(string eventServiceURL)
		{
			this.eventServiceURL = eventServiceURL;
		}

		public virtual string getGlobalAccountName()
		{
			return globalAccountName;
		}

		public virtual void setGlobalAccountName(string globalAccountName)
		{
			this.globalAccountName = globalAccountName;
		}

		public virtual string getAccountAccessKey()
		{
			return accountAccessKey;
		}

		public virtual void setAccountAccessKey(string accountAccessKey)
		{
			this.accountAccessKey = accountAccessKey;
		}

		public virtual KeyStore getAgentTrustStore()
		{
			return agentTrustStore;
		}

		public virtual string getProxyHost()
		{
			return proxyHost;
		}

		public virtual int getProxyPort()
		{
			return proxyPort;
		}

		public virtual string getProxyUserName()
		{
			return proxyUserName;
		}

		public virtual string getProxyPassword()
		{
			return proxyPassword;
		}

		/// <summary>
		/// After a reset the getters return empty strings, whereas before any setter call they
		/// return null.
		/// </summary>
		public virtual void reset()
		{
			this.eventServiceURL = "";
			this.globalAccountName = "";
			this.accountAccessKey = "";

		}
	}

}
