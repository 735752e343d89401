/*
 * Builds an IEndPointReflector from a call's target object, its class and method names, and its
 * argument values.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices
{
    public interface ISOAPPayloadGenerator
    {
        IEndPointReflector getReflector(object invokedObject, string className, string methodName, object[] paramValues);
    }
}
