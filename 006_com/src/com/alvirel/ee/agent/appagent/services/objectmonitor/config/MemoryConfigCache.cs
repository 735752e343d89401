/*
 * Keeps a process-wide, static cache of ConfigurationInfo objects keyed by config id, plus two
 * secondary maps that lead from a class name, or from a class and field name pair, to the id of
 * the config tracking it. Lookups by name go through a secondary map to get an id, which
 * getConfigInfo then resolves in the primary map. The listing methods filter the cached configs
 * down to the enabled ones. updateConfigCache reconciles the cache against the set of ids received
 * for one configuration type. It drops stale configs of that type together with every name mapping
 * that still points at them.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.objectmonitor.spi;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.memory;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.config
{

	/// <summary>
	/// An in memory cache of ConfigurationInfo.  Also supports having a class name related to a ConfigurationInfo object for use with instance tracking.
	/// </summary>
	public class MemoryConfigCache
	{

		/// <summary>
		/// Primary store; both name maps hold ids that are expected to resolve here.
		/// </summary>
		private static nq<long?, ConfigurationInfo> configMap = new nq<long?, ConfigurationInfo>();

		/// <summary>
		/// Class name to an ADLong holding the config id used for instance tracking.
		/// </summary>
		private static nq<string, ADLong> classNameToObjectMap = new nq<string, ADLong>();
		/// <summary>
		/// Keys are className + "%" + fieldName, so class Foo and field bar give "Foo%bar".
		/// </summary>
		private static nq<string, ADLong> fieldNameToObjectMap = new nq<string, ADLong>();

		private static object synchCounter = new object();

		public static void addConfigInfo(ConfigurationInfo info)
		{
			long configId = info.getConfigId();
			configMap.t(configId, info);
		}

		public static long? getConfigIdForClassName(string className)
		{
			// Yields null both for an unknown class name and for an entry that is not an ADLong.
			object l = classNameToObjectMap.e(className);
			if (l is com.alvirel.ee.agent.util.javalang.ADLong)
			{
				return ((ADLong)l).get();
			}
			return null;
		}

		public static void addConfigInfo(ConfigurationInfo info, string className)
		{
			// The config is registered first, so the id stored in the class-name mapping resolves
			// through getConfigInfo.
			addConfigInfo(info);
			classNameToObjectMap.t(className, new ADLong(info.getConfigId()));
		}

		public static void addConfigInfo(ConfigurationInfo info, string className, string fieldName)
		{
			addConfigInfo(info);
			// The key format must match the one built in getConfigIdForClassNameAndFieldName.
			fieldNameToObjectMap.t(className + "%" + fieldName, new ADLong(info.getConfigId()));
		}

		public static no<string> getCurrentInstanceTrackingClasses()
		{
			string className;
			no<string> result = new com.alvirel.ee.util.csspecific.collections.no<string>();
			foreach (string currentClassName in classNameToObjectMap.ga())
			{
				className = currentClassName;
				// Relies on each class-name mapping's id still being present in configMap;
				// updateConfigCache removes mappings together with their config.
				long? configIdObj = classNameToObjectMap.e(className).get();
				if (((ConfigurationInfo)configMap.e(configIdObj)).isConfigEnabled())
				{
					result.vv(className as string);
				}
			}
			return result;
		}

		public static CustomCacheConfiguration[] getCurrentCustomCacheConfig()
		{
			object obj;
			IList<CustomCacheConfiguration> customCacheConfigs = new List<CustomCacheConfiguration>(1);
			foreach (ConfigurationInfo configInfo in configMap.gl())
			{
				obj = configInfo.getCustomMemoryStructureConfig();
				// Only enabled CustomCacheConfiguration structures are kept; configs with any
				// other or no structure are skipped.
				if (obj is CustomCacheConfiguration && ((CustomCacheConfiguration)obj).isEnabled())
				{
					customCacheConfigs.Add(((CustomCacheConfiguration)obj));
				}
			}
			return com.alvirel.ee.util.collections.vx.n(customCacheConfigs, new CustomCacheConfiguration[customCacheConfigs.Count]);
		}

		public static long? getConfigIdForClassNameAndFieldName(string className, string fieldName)
		{
			object l = fieldNameToObjectMap.e(className + "%" + fieldName);
			// Unlike getConfigIdForClassName, only null is screened before the cast to ADLong.
			if (l == null)
			{
				return null;
			}
			return ((ADLong)l).get();
		}

		public static ConfigurationInfo getConfigInfo(long configId)
		{
			return configMap.e(configId);
		}

		/// <summary>
		/// Update config cache when a new set of configurations arrive from the Controller
		/// </summary>
		/// <param name="newConfigIds">Configuration IDs that are new to the Agent</param>
		/// <param name="type">Type of configuration</param>
		public static void updateConfigCache(no<long?> newConfigIds, ConfigurationInfo.Type? type)
		{
			// Determine which configurations need to be removed
			ns<long?, object> configToMaybeRemove = new nv<long?, object>();
			foreach (long? LongId in newConfigIds)
			{
				configToMaybeRemove.t(LongId, synchCounter);
			}
			foreach (long? LongId in configMap.ga())
			{
				long Id = LongId.Value;
				ConfigurationInfo configInfoInt = getConfigInfo(Id);
				// If they don't match the new type, no need to remove
				if (!((configInfoInt.getType().GetValueOrDefault() == type.GetValueOrDefault()) && configInfoInt.getType().HasValue == type.HasValue))
				{
					continue;
				}
				// If they still exist in the map, no need to remove
				if (configToMaybeRemove.d(Id))
				{
					continue;
				}
				// For example, with cached ids 5 and 7 of this type and newConfigIds {7}, id 5 is
				// dropped along with its mappings, id 7 stays, and configs of other types are
				// untouched.
				configMap.o(Id);
				// Clean up class name and field name mapping
				object tempObj;
				// Every class name mapped to the dropped id is removed, so several classes may be
				// cleared for one config.
				foreach (string className in classNameToObjectMap.ga())
				{
					tempObj = classNameToObjectMap.e((string)className);
					if (!(tempObj is com.alvirel.ee.agent.util.javalang.ADLong))
					{
						continue;
					}
					if (((ADLong)tempObj).get() != Id)
					{
						continue;
					}
					classNameToObjectMap.o(className);
				}
				// The same cleanup is applied to the class%field keys.
				foreach (string className in fieldNameToObjectMap.ga())
				{
					tempObj = fieldNameToObjectMap.e(className);
					if (!(tempObj is com.alvirel.ee.agent.util.javalang.ADLong))
					{
						continue;
					}
					if (((ADLong)tempObj).get() != Id)
					{
						continue;
					}
					fieldNameToObjectMap.o(className);
				}
			}
		}
	}

}
