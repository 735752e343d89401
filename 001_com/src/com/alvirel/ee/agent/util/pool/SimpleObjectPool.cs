/*
 * Keeps a list of released objects for each type in a map keyed by Type. getPooledObject takes the
 * most recently released instance from that list, or builds one by reflection when the list is
 * empty, and marks it acquired before returning it. releasePooledObject adds an in-use object back
 * to its type's list and then calls its release method, which resets an APooledObject subclass.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.util.reflect;

namespace com.alvirel.ee.agent.util.pool
{

	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;

	/*
	 *
	 * An simple <code>IObjectPool</code> implementation.  This is a basic object pool that simply maintains an inventory of <code>IPooledObject</code> instances for 
	 * each types.  If an instance is requested that does not exist in the pool, a new instance is created.
	 * 
	 * It is not intended to be performant.
	 */
	public class SimpleObjectPool : IObjectPool
	{
		private ILogger logger;

		/// <summary>
		/// Starts with capacity 20, and keys are compared by identity, so lookups depend on the
		/// same Type object being used for a given type.
		/// </summary>
		private com.alvirel.ee.util.csspecific.collections.ADMap<Type, System.Collections.Generic.List<IPooledObject>> thePool = new AlviRel.Utils.Collections.IdentityHashMap<Type, System.Collections.Generic.List<IPooledObject>>(20);

		public SimpleObjectPool(ILogger logger)
		{
			this.logger = logger;
		}

		public virtual IPooledObject getPooledObject(Type type)
		{
			IPooledObject retval = null;

			System.Collections.Generic.List<IPooledObject> pool = thePool.get(type);
			if (pool == null)
			{
				pool = new System.Collections.Generic.List<IPooledObject>();
				thePool.put(type, pool);
			}

			// Removing from the end of the list makes the pool last-in first-out.
			int size = pool.Count;
			if (size == 0)
			{
				try
				{
					retval = ReflectionUtility.newInstance<IPooledObject>(type);
					if (logger.IsDebugEnabled)
					{
						logger.Debug($"Created pooledObject [{ReflectionUtility.getClassName(type)}]");
					}
				}
				catch (Exception e)
				{
					logger.Error(e, $"Failed to instantiate pooledObject {type}");
				}
			}
			else
			{
				retval = CollectionHelper.removeAt(pool, size - 1);
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Returning pooled pooledObject [{ReflectionUtility.getClassName(retval)}]");
				}
			}

			// A construction failure is only logged in the catch above and leaves retval null, so
			// it surfaces here as InvalidOperationException.
			if (retval == null)
			{
				throw new InvalidOperationException("Failed to create pooledObject object for [" + type + "]");
			}

			retval.acquire();
			return retval;
		}

		public virtual void releasePooledObject(IPooledObject payload)
		{
			// Objects not marked in use, such as ones already released, are ignored, so releasing
			// twice does not add the same object twice.
			if (payload != null && payload.isInUse())
			{
				System.Collections.Generic.List<IPooledObject> pool = thePool.get(payload.GetType());
				if (pool == null)
				{
					pool = new System.Collections.Generic.List<IPooledObject>();
					Type type = payload.GetType();
					thePool.put(type, pool);
				}

				pool.Add(payload);
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Releasing object [{ReflectionUtility.getClassName(payload)}]");
				}
				payload.release();
			}
		}

		public virtual com.alvirel.ee.util.csspecific.collections.ADMap<Type, System.Collections.Generic.List<IPooledObject>> getThePool()
		{
			return thePool;
		}
	}

}
