/*
 * Declares the identity of a transaction. It redeclares Equals and GetHashCode, which hashed
 * collections use to compare keys, and exposes the request GUID, snapshot sequence and caller
 * chain.
 */
using System;

using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
	public interface ITransactionIdentifier {
        bool Equals(Object other);
		int GetHashCode();

        String getRequestGuid();
        String getPrimarySnapshotSequenceString();
		IList<ComponentLink> getCallerChain();
		String getRequestGuidOrCorrelationHeader();
	}
}
