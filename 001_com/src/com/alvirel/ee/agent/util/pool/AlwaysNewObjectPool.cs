/*
 * Implements the pool contract without keeping anything. Each request constructs a fresh instance
 * of the requested type by reflection and marks it acquired. Release only calls the object's own
 * release method and holds no reference to it.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.util.reflect;

namespace com.alvirel.ee.agent.util.pool
{
	using ILogger = AlviRel.Log.ILogger;

    /// <summary>
    /// Object pool that always creates new instances of the pooled objects.
    /// </summary>
    public class AlwaysNewObjectPool : IObjectPool
	{
		private ILogger logger;

		public AlwaysNewObjectPool(ILogger logger)
		{
			this.logger = logger;
		}

		public virtual IPooledObject getPooledObject(Type type)
		{
			IPooledObject retval;
			try
			{
				retval = ReflectionUtility.newInstance<IPooledObject>(type);
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Created pooledObject [{AgentReflectionUtility.getClassName(type)}]");
				}
			}
			catch (Exception e)
			{
				logger.Error(e, $"Failed to instantiate pooledObject {type}");
				// The caught exception is logged above but not passed to this one, so the log
				// entry is the only record of the underlying cause.
				throw new InvalidOperationException("Failed to create pooledObject object for [" + type + "]");
			}

			retval.acquire();
			return retval;
		}

		public virtual void releasePooledObject(IPooledObject payload)
		{
			if (payload != null)
			{
				payload.release();
			}
		}
	}

}
