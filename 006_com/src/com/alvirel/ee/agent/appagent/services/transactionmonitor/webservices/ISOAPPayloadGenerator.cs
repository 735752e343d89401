/*
 * Builds an endpoint reflector from an invoked object, its class and method names, and its
 * argument values.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices
{
	public interface ISOAPPayloadGenerator
	{
		IEndPointReflector getReflector(System.Object invokedObject, System.String className, System.String methodName, System.Object[] paramValues);
	}
}
