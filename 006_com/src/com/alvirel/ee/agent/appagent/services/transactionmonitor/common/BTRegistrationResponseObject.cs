/*
 * Wraps the reply to a business-transaction registration request. The constructor copies four
 * collections out of the pj response once: registered, invalid and unregistered transactions, and
 * registered backends. The getters hand back those same references without copying or checking
 * them.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class BTRegistrationResponseObject
	{
		private readonly global::System.Collections.Generic.ICollection<BusinessTransaction> registeredTransactions;
		private readonly global::System.Collections.Generic.ICollection<BusinessTransaction> invalidTransactions;
		private global::System.Collections.Generic.ICollection<BusinessTransaction> unregisteredTransactions;
		private global::System.Collections.Generic.ICollection<UnresolvedBackendCallInfo> registeredBackends;
		public BTRegistrationResponseObject(com.alvirel.ee.rest.controller.request.spi.pj btRegistrationResponse)
		{
			this.registeredTransactions = btRegistrationResponse.xd();
			this.invalidTransactions = btRegistrationResponse.xp();
			// The as conversion leaves this field null instead of throwing when the value is not
			// an ICollection<BusinessTransaction>. The cast on the next line throws
			// InvalidCastException in the same case.
			this.unregisteredTransactions = (object)((object)btRegistrationResponse.xe()) as global::System.Collections.Generic.ICollection<BusinessTransaction>;
			this.registeredBackends = (global::System.Collections.Generic.ICollection<UnresolvedBackendCallInfo>)(object)btRegistrationResponse.xo();
		}
		public virtual global::System.Collections.Generic.ICollection<BusinessTransaction> getInvalidTransactions
		(
		)
		{
			return invalidTransactions;
		}
		public virtual global::System.Collections.Generic.ICollection<BusinessTransaction> getRegisteredTransactions
		(
		)
		{
			return registeredTransactions;
		}
		public virtual global::System.Collections.Generic.ICollection<BusinessTransaction> getUnregisteredTransactions
		(
		)
		{
			return unregisteredTransactions;
		}
		public virtual global::System.Collections.Generic.ICollection<UnresolvedBackendCallInfo> getRegisteredBackends
		(
		)
		{
			return registeredBackends;
		}
	}
}
