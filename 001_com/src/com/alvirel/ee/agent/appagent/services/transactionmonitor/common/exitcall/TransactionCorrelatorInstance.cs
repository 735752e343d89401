/*
 * Instance adapter, marked obsolete, that exposes the static TransactionCorrelator operations
 * through the ITransactionCorrelator interface. Every method forwards to a static
 * TransactionCorrelator member, and the only logic of its own is the null check that returns a
 * disabling header. The two short getCorrelationHeader overloads read exit type, subtype,
 * component id and exit component from the context's current exit call. The long overload passes
 * every value the caller supplies straight through to _getCorrelationHeader.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{

[Obsolete]
public class TransactionCorrelatorInstance : ITransactionCorrelator
{
  public virtual string getCorrelationHeader(ICurrentTransactionContext ctc)
  {
	return getCorrelationHeader(ctc, false);
  }

  public virtual string getCorrelationHeader(ICurrentTransactionContext ctc, bool doNotResolve)
  {
	// A null context cannot be correlated, so a disabling header is returned here instead of
	// letting the calls below dereference null.
	if(ctc == null)
	{
	  return getDisablingCorrelationHeader();
	}
	// The current exit call is fetched again for each field. The configuration channel comes from
	// the global transaction monitor returned by TransactionMonitoringService rather than from an
	// injected field, and the two false flags are fixed values.
	return TransactionCorrelator.getCorrelationHeader(ctc, ctc.getCurrentExitCall().getExitType(), ctc.getCurrentExitCall().getExitSubtype(), ctc.getCurrentExitCall().getComponentID(), ctc.getCorrelatedExitCallCounter(), false, doNotResolve, ctc.getCurrentExitCall().getExitComponent(), false, TransactionMonitoringService.getTransactionMonitor(), TransactionMonitoringService.getTransactionMonitor().getConfigChannel());
  }

  public virtual string getCorrelationHeader(ICurrentTransactionContext context, TransactionExitPointType? exitType, string exitSubtype, string backendComponentID, int exitCallCounter, bool skipDupChains, bool doNotResolveBackend, AExitComponent exitComponent, IConfigurationChannel configChannel, string componentIDString, CorrelationEntryHeaderType? headerType, bool forceAsync, System.Collections.Generic.IList<ComponentLink> callerChain)
  {
	return TransactionCorrelator._getCorrelationHeader(context,exitType, exitSubtype, backendComponentID, exitCallCounter, skipDupChains, doNotResolveBackend, exitComponent, configChannel, componentIDString, headerType, forceAsync, callerChain);
  }

  public virtual string getDisablingCorrelationHeader()
  {
	return TransactionCorrelator.getDisablingCorrelationHeader();
  }

  public virtual bool isCallerChainTooLong(System.Collections.Generic.IList<ComponentLink> componentLinks)
  {
	return TransactionCorrelator.isCallerChainTooLong(componentLinks);
  }

  public virtual ICurrentTransactionContext generateContinuingTransactionContext(string correlationHeader, bool disableMalformedHeader)
  {
	return TransactionCorrelator.generateContinuingTransactionContext(correlationHeader, disableMalformedHeader);
  }
}

}
