/*
 * Builds correlation headers for a transaction's current exit call, using an injected
 * configuration channel and a DisablingHeaderGenerator. A null context, or a header that the
 * caller-chain overloads find too large, yields a disabling header from the generator instead. The
 * two-argument overload calls TransactionCorrelator.getCorrelationHeader with BOTH as the header
 * type. The caller-chain overloads call _getCorrelationHeader and also pass the component id
 * string taken from the channel.
 */
using System;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
    public class TxCorrelator
    {
        private readonly IConfigurationChannel configurationChannel;
        private readonly DisablingHeaderGenerator disablingHeaderGenerator;
        /// <summary>
        /// Stays BOTH, since nothing in this class assigns it again, so the caller-chain overloads
        /// send the same header type that the two-argument overload passes literally.
        /// </summary>
        private CorrelationEntryHeaderType? correlationEntryHeaderType = CorrelationEntryHeaderType.BOTH;

        public TxCorrelator(IConfigurationChannel configurationChannel, DisablingHeaderGenerator disablingHeaderGenerator)
        {
            this.configurationChannel = configurationChannel;
            this.disablingHeaderGenerator = disablingHeaderGenerator;
        }

        public virtual string getCorrelationHeader(ICurrentTransactionContext ctc, bool doNotResolve)
        {
            if (ctc == null)
            {
                return getDisablingCorrelationHeader();
            }
            // The exit call is read once, and type, subtype, component id and exit component all
            // come from that same object.
            CurrentExitCall cxc = ctc.getCurrentExitCall();
            return com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.TransactionCorrelator.getCorrelationHeader(ctc, cxc.getExitType(), cxc.getExitSubtype(), cxc.getComponentID(), ctc.getCorrelatedExitCallCounter(), false, doNotResolve, cxc.getExitComponent(), false, CorrelationEntryHeaderType.BOTH, configurationChannel);
        }

        public virtual string getCorrelationHeader(ICurrentTransactionContext ctc, System.Collections.Generic.IList<ComponentLink> callerChain)
		{
            return getCorrelationHeader(ctc, false, callerChain);
        }

        public virtual string getCorrelationHeader(ICurrentTransactionContext ctc, bool doNotResolve, System.Collections.Generic.IList<ComponentLink> callerChain)
        {
            if (ctc == null)
            {
                return getDisablingCorrelationHeader();
            }
            try
            {
                CurrentExitCall cxc = ctc.getCurrentExitCall();
				return TransactionCorrelator._getCorrelationHeader(ctc, cxc.getExitType(), cxc.getExitSubtype(), cxc.getComponentID(), ctc.getCorrelatedExitCallCounter(), false, doNotResolve, cxc.getExitComponent(), configurationChannel, configurationChannel.getComponentIDString(), correlationEntryHeaderType, false, callerChain); 
            }
            catch (CorrelationHeaderOverSizedException e)
            {
                // Only oversized headers are caught here, and any other exception from the
                // correlator propagates. The disabling header is returned directly, so the debug
                // log in getDisablingCorrelationHeader is skipped on this path.
                logger.Error(e, "Correlation header size exceeded than the limit. " +
                        "Setting disabling header.");

                return disablingHeaderGenerator.getDisablingHeader();
            }
        }

        public virtual string getDisablingCorrelationHeader()
        {
            String header = disablingHeaderGenerator.getDisablingHeader();
            logger.Debug($"disabling Correlation Header generated {header}");
            return header;
        }

        /// <summary>
        /// Static, so one logger under a fixed name serves every TxCorrelator.
        /// </summary>
        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.tm.TxCorrelator");
    }

}
