/*
 * Resolves the controller host, port and SSL flag from process system properties, then sets the
 * host environment variable and resolves again, expecting the variable's value to win. These
 * settings are process-wide, so the finally block clears the environment variable and blanks the
 * properties whether or not the asserts pass.
 */
using System;
using com.alvirel.ee.agent.resolver;
using com.alvirel.ee.util.system;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The controller the agent reports to can be given by environment variable or system property;
    /// the environment variable wins.
    /// </summary>
    public class ControllerInfoResolverTests
    {
        [Fact]
        public void ControllerInfoComesFromSystemPropertiesAndEnvironmentWins()
        {
            SystemUtils.SetSystemProperty(AgentSystemProperties.ALVIREL_CONTROLLER_HOST_NAME_SYS_PROP, "prop-host");
            SystemUtils.SetSystemProperty(AgentSystemProperties.ALVIREL_CONTROLLER_PORT_SYS_PROP, "8090");
            SystemUtils.SetSystemProperty(AgentSystemProperties.ALVIREL_CONTROLLER_SSL_ENABLED_SYS_PROP, "true");
            try
            {
                // The resolver reads nothing until run is called; the result is read afterwards
                // through the memento.
                var resolver = new DefaultControllerInfoResolver(new AlviRel.Log.LazyLogger("test"));
                resolver.run();
                ControllerInfo info = resolver.getControllerInfoMemento().getControllerInfo();
                Assert.Equal("prop-host", info.getControllerHostName());
                Assert.Equal(8090, info.getControllerPort());
                Assert.True(info.isSslEnabled());

                Environment.SetEnvironmentVariable(AgentSystemProperties.ALVIREL_CONTROLLER_HOST_NAME_ENV_VAR, "env-host");
                // run must be called again to pick up the environment variable; the earlier
                // memento is not rechecked.
                resolver.run();
                Assert.Equal("env-host", resolver.getControllerInfoMemento().getControllerInfo().getControllerHostName());
            }
            finally
            {
                Environment.SetEnvironmentVariable(AgentSystemProperties.ALVIREL_CONTROLLER_HOST_NAME_ENV_VAR, null);
                SystemUtils.SetSystemProperty(AgentSystemProperties.ALVIREL_CONTROLLER_HOST_NAME_SYS_PROP, "");
                SystemUtils.SetSystemProperty(AgentSystemProperties.ALVIREL_CONTROLLER_PORT_SYS_PROP, "");
                SystemUtils.SetSystemProperty(AgentSystemProperties.ALVIREL_CONTROLLER_SSL_ENABLED_SYS_PROP, "");
            }
        }
    }
}
