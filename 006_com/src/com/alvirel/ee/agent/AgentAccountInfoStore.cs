/*
 * Holds one process-wide copy of an agent account's name, access key and specified flag, reached
 * through getInstance on a single static instance. setAgentAccountInfo copies all three values
 * from an AgentAccountInfo under objectLock, and each getter reads one value under the same lock.
 * Before the first set, the getters return null, null and false.
 */
namespace com.alvirel.ee.agent
{
	using AgentAccountInfo = com.alvirel.ee.agent.resolver.AgentAccountInfo;

	/// <summary>
	/// Retains information about Agent Account Information  that has nothing to with the actual Agent process itself.
	/// </summary>
	internal class AgentAccountInfoStore
	{
		/// <summary>
		/// These three are written together only in setAgentAccountInfo, but each getter takes the
		/// lock on its own, so a name and a key read one after the other can come from two
		/// different set calls.
		/// </summary>
		private string accountName = null;
		private string accountAccessKey = null;
		private bool accountIsSpecified = false;
		private readonly object objectLock = new object();

		private static readonly AgentAccountInfoStore INSTANCE = new AgentAccountInfoStore();

		private AgentAccountInfoStore()
		{
		}

		public static AgentAccountInfoStore getInstance()
		{
			return INSTANCE;
		}

		public virtual string getAccountName()
		{
			lock (objectLock)
			{
				return this.accountName;
			}
		}

		public virtual bool isAccountSpecified()
		{
			lock (objectLock)
			{
				return this.accountIsSpecified;
			}
		}

		public virtual string getAccountAccessKey()
		{
			lock (objectLock)
			{
				return this.accountAccessKey;
			}
		}

		public virtual void setAgentAccountInfo(AgentAccountInfo agentAccountInfo)
		{
			lock (objectLock)
			{
				accountName = agentAccountInfo.getAccountName();
				accountAccessKey = agentAccountInfo.getAccountAccessKey();
				// The flag is computed once, at set time, so later changes to the source object
				// (for example through merge) are not reflected here.
				accountIsSpecified = agentAccountInfo.isAccountSpecified();
			}
		}

	}
}
