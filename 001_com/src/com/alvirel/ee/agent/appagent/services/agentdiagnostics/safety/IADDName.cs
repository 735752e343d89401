/*
 * Assembly-internal contract that exposes one string value through getAddName.
 */
namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{
    interface IADDName
    {
	    string getAddName();
    }
}
