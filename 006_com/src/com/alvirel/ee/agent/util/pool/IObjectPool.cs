/*
 * Hands out pooled objects by type and takes them back on release.
 */
using System;
namespace com.alvirel.ee.agent.util.pool
{
	public interface IObjectPool
	{
		IPooledObject getPooledObject(Type type);

		void releasePooledObject(IPooledObject payload);
	}
}
