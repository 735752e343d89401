/*
 * Creates a new pooled object of the requested type.
 */
using System;
namespace com.alvirel.ee.agent.util.pool
{
	public interface IObjectFactory
	{
		IPooledObject newInstance(Type type);
	}
}
