/*
 * Runnable resolver whose result is an array of IP address strings.
 */
using System;

namespace com.alvirel.ee.agent.resolver
{
	public interface IIPAddressResolver : IResolver, com.alvirel.ee.util.csspecific.threads.IRunnableWrapper
	{
		System.String[] getIPAddresses();
	}
}
