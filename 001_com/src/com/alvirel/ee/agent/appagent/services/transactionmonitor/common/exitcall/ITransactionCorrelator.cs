/*
 * Declares transaction correlation. It builds a correlation header from a transaction context,
 * supplies a header that disables correlation, checks caller-chain length, and turns an incoming
 * header into a continuing transaction context.
 */
using System;
using System.Collections.Generic;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall {
	public interface ITransactionCorrelator {
		String getCorrelationHeader(ICurrentTransactionContext ctc);

		String getCorrelationHeader(ICurrentTransactionContext ctc, bool doNotResolve);

		String getDisablingCorrelationHeader();

		bool isCallerChainTooLong(IList<ComponentLink> componentLinks);

		ICurrentTransactionContext generateContinuingTransactionContext(String correlationHeader, bool disableMalformedHeader);
	}
}
