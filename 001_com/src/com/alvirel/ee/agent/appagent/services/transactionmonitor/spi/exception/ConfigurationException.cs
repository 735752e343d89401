/*
 * Wraps another exception as a configuration error, keeping only its message.
 */
using System;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.exception {
    public class ConfigurationException :Exception {

        public ConfigurationException(Exception throwable) : base(throwable.Message) {

        }
    }
}
