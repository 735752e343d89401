/*
 * Holds two consumer settings that the config manager updates through the node-property setters:
 * resetting in-process correlation when the BT is unregistered, and keeping the consumer enabled
 * when a CTC already exists. The constructor registers the instance as a property change listener
 * so that the annotated setters receive values. Both fields are volatile, so a value written by a
 * setter is seen by readers on other threads.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
    using NodeProperty = com.alvirel.ee.agent.appagent.kernel.config.acnp.NodeProperty;
    using NodePropertyListener = com.alvirel.ee.agent.appagent.kernel.config.acnp.NodePropertyListener;
    using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
    using LazyLogger = AlviRel.Log.LazyLogger;
    using ILogger = AlviRel.Log.ILogger;

    /// <summary>
    /// ACNP configuration for the ActivityInProcessConsumer. Contains configs which allows the user to disable
    /// ending a consumed transaction when BT context is lost
    /// </summary>
    [NodePropertyListener(id = "ActivityInProcessConsumerConfiguration")]
    public class ActivityInProcessConsumerConfiguration
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.correlation.customactivity.ActivityInProcessConsumerConfiguration");

        private const string RESET_IN_PROCESS_CORRELATION_WHEN_BT_UNREGISTERED = "reset-in-process-correlation-when-bt-unregistered";

        private const string DISABLE_CONSUMER_WHEN_CTC_PRESENT = "disable-consumer-when-ctc-present";


        /// <summary>
        /// The property is stored inverted: the key expresses "disable", while this field expresses
        /// "enable". Its initial true matches the property default of "false".
        /// </summary>
        private volatile bool enableConsumerWhenCtcPresent = true;

        /// <summary>
        /// The initial true matches the property's default of "true" until the first setter call.
        /// </summary>
        private volatile bool resetEnabled = true;

        public ActivityInProcessConsumerConfiguration(IConfigManager configManager)
        {
            // The listener is registered inside the constructor, so setters may be invoked as soon
            // as registration happens.
            configManager.registerConfigPropertyChangeListener(this);
        }

        public virtual bool isResetEnabled()
        {
            return resetEnabled;
        }

        [NodeProperty(key = (RESET_IN_PROCESS_CORRELATION_WHEN_BT_UNREGISTERED), defaultValue = "true", description = "Enable or disable resetting of in-process-correlation when BT is not registered")]
        public virtual void setResetInProcessCorrelation(bool resetEnabled)
        {
            this.resetEnabled = resetEnabled;
            logger.Info($"{RESET_IN_PROCESS_CORRELATION_WHEN_BT_UNREGISTERED} set to {resetEnabled}");
        }

        public virtual bool isConsumerEnabledWhenCtcPresent()
        {
            return enableConsumerWhenCtcPresent;
        }

        [NodeProperty(key = (DISABLE_CONSUMER_WHEN_CTC_PRESENT), defaultValue = "false", description = "Disable Consumer Interceptor if CTC is already present")]
        public virtual void setDisableConsumerWhenCtcPresent(bool consumerDisabled)
        {
            // Inverts the value: setting the property to true stores false, so
            // isConsumerEnabledWhenCtcPresent reports the consumer as disabled.
            this.enableConsumerWhenCtcPresent = !consumerDisabled;
            // Logs the raw property value, not the inverted field.
            logger.Info($"{DISABLE_CONSUMER_WHEN_CTC_PRESENT} set to {consumerDisabled}");
        }
    }
}
