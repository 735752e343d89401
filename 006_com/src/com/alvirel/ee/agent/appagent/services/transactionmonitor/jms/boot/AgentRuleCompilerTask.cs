namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.boot
{
    /// <summary>
    /// The task that compiles the JMS interception rules; JMSProviderResolver logs under its name.
    /// </summary>
    public class AgentRuleCompilerTask
    {
    }
}
