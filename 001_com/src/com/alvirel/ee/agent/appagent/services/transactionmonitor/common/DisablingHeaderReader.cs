/*
 * Decides whether an incoming correlation header turns off transaction correlation. The
 * "notxdetect" header asks for it. When the create-bt-on-cross-app-no-tx-detect node property is
 * true (the default), the request is obeyed only if the header's application ID and controller
 * GUID match this agent's, as read from the configuration channel.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

    [NodePropertyListener(id = "DisablingHeaderReader")]
    public class DisablingHeaderReader : DisableHeaderInt
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.DisableHeaderReader");
        
        private readonly IConfigurationChannel configChannel;


        internal DisablingHeaderReader(IConfigurationChannel configChannel, IConfigManager configManager)
        {       
            configManager.registerConfigPropertyChangeListener(this);
            this.configChannel = configChannel;
        }
        
        /// <summary>
        /// Set by setEnabledHeaderWithDetails from the node property. When false, notxdetect alone
        /// disables correlation.
        /// </summary>
        bool createNewBTWhenCrossApp = true;

        public virtual bool shouldDisableCorrelation(CorrelationHeader corHeader)
        {
            // A header that is missing or not a valid boolean parses as false, and correlation
            // stays on.
            bool disabled = StringOperations.safeParseBoolean(corHeader.getHeader("notxdetect"), false);
            if (!disabled || !createNewBTWhenCrossApp)
            {
                return disabled;
            }

            string @as = corHeader.getHeader("ctrlguid");
            string aid = corHeader.getHeader("appId");

            string dt_agent_cid = configChannel.getControllerGUID();
            string dt_agent_aid = configChannel.getApplicationID();

            // Both IDs have to match. For example, notxdetect "true" with appId "5" while the
            // agent's ID is "7" returns false, so a cross-app request keeps correlation.
            return isMatch(aid , dt_agent_aid, "Unknown App Id, up {0} down {1}")
                    && isMatch(@as, dt_agent_cid, "Unknown Controller GUID, up {0} down {1}");
        }

        /// <summary>
        /// If either value is null, the pair counts as a match and a debug line records both
        /// values. Only when both are present does eqOrNull decide.
        /// </summary>
        private bool isMatch(string o1, string o2, string msg)
        {
            if (o1 == null || o2 == null)
            {
                logger.Debug(string.Format(msg, o1, o2));
                return true;
            }
           
            return StringOperations.eqOrNull(o1, o2);
        }

        [NodeProperty(key = "create-bt-on-cross-app-no-tx-detect", defaultValue = "true", description = "create-bt-on-cross-app-no-tx-detect")]
        public virtual void setEnabledHeaderWithDetails(bool enabled)
        {
            createNewBTWhenCrossApp = enabled;
        }
    }
}
