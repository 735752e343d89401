/*
 * Identifies a registered BT either by its RegisteredBTInfo or by a numeric id. Each constructor
 * sets one of them and leaves the other null.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{

	public class RegisteredBTKeyWrapper : com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi.IRegisteredBTKey
	{

		private com.alvirel.ee.agent.appagent.services.transactionmonitor.common.RegisteredBTInfo registeredBTInfo;
		private Nullable<long> btId;

		public RegisteredBTKeyWrapper(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.RegisteredBTInfo registeredBTInfo)
		{
			this.registeredBTInfo = registeredBTInfo;
		}

		public RegisteredBTKeyWrapper(Nullable<long> btId)
		{
			this.btId = btId;
		}

		/// <summary>
		/// True only for a wrapper built from a non-null RegisteredBTInfo. A wrapper built from id
		/// 42, or from a null info, returns false.
		/// </summary>
		public virtual bool hasRemoteRegisteredBTInfo()
		{
			return btId == null && registeredBTInfo != null;
		}

		public virtual com.alvirel.ee.agent.appagent.services.transactionmonitor.common.RegisteredBTInfo getRegisteredBTInfo()
		{
			return registeredBTInfo;
		}

		public virtual Nullable<long> getBtId()
		{
            return btId;
		}
	}

}
