/*
 * Runnable resolver whose result is a unique host identifier string.
 */
using System;

namespace com.alvirel.ee.agent.resolver
{
	public interface IHostIdentifierResolver : IResolver, com.alvirel.ee.util.csspecific.threads.IRunnableWrapper
	{
		System.String getUniqueHostIdentifier();
	}
}
