namespace com.alvirel.ee.agent.appagent.services.objectmonitor.config;

using CustomCacheConfiguration = com.alvirel.ee.controller.api.dto.memory.CustomCacheConfiguration;
using ADLong = com.alvirel.ee.agent.util.javalang.ADLong;
using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
using com.alvirel.ee.util.csspecific.collections;

using System;
using System.Collections.Generic;

/// <summary>
/// Process-wide static cache; all state is shared by every caller and lives for the life of the
/// process.
/// </summary>
public class MemoryConfigCache
{
    private static ADConcurrentHashMap<long?, ConfigurationInfo> configInfoMap = new ADConcurrentHashMap<long?, ConfigurationInfo>();
    private static ADConcurrentHashMap<string, ADLong> classNameConfigIdMap = new ADConcurrentHashMap<string, ADLong>();
    private static ADConcurrentHashMap<string, ADLong> classNameFieldNameConfigIdMap = new ADConcurrentHashMap<string, ADLong>();

    /// <summary>
    /// Adds a new config. info instance to the cache. This method must be used in conjunction with
    /// class name or class name and field name based methods. If these are not used, the agent
    /// will not be able to associate the correct configuration with the defined class and/or field.
    /// </summary>
    /// <param name="info"> </param>
    public static void addConfigInfo(ConfigurationInfo info)
    {
        long? configId = info.getConfigId();
        configInfoMap.put(configId, info);
    }

    /// <summary>
    /// Returns the configurationId from its assoc. className
    /// </summary>
    public static long? getConfigIdForClassName(string className)
    {
        ADLong id = classNameConfigIdMap.get(className);
        if (id == null)
        {
            return null;
        }
        return id.get();
    }
    /// <summary>
    /// Adds a new config. info instance to the cache. and associates this config information instance
    /// with the given className.
    /// </summary>
    /// <param name="info"> </param>
    public static void addConfigInfo(ConfigurationInfo info, string className)
    {
        addConfigInfo(info);
        classNameConfigIdMap.put(className, new ADLong(info.getConfigId()));
    }

    /// <summary>
    /// Adds a new config. info instance to the cache. and associates this config information instance
    /// with the given className and fieldName.
    /// </summary>
    /// <param name="info"> </param>
    public static void addConfigInfo(ConfigurationInfo info, string className, string fieldName)
    {
        addConfigInfo(info);
        // Field-level keys are "className#fieldName", for example "Foo#bar"; a class name
        // containing '#' could collide with another pair.
        classNameFieldNameConfigIdMap.put(className + "#" + fieldName, new ADLong(info.getConfigId()));
    }

    public static ADHashSet<string> getCurrentInstanceTrackingClasses()
    {
        var instanceTrackingClassNames = new ADHashSet<string>();
        foreach (var className in classNameConfigIdMap.getAllKeys())
        {
            // Throws if a class maps to a configId that is no longer in configInfoMap, so the two
            // maps must be kept in step.
            if (configInfoMap.get(classNameConfigIdMap.get(className).get()).isConfigEnabled())
            {
                instanceTrackingClassNames.add(className);
            }
        }
        return instanceTrackingClassNames;
    }

    public static CustomCacheConfiguration[] getCurrentCustomCacheConfig()
    {
        // Only enabled custom structure configs are returned; an empty cache yields an empty
        // array, not null.
        var customCacheConfigSet = new List<CustomCacheConfiguration>(1);
        foreach (var configurationInfo in configInfoMap.getAllValues())
        {
            var customMemoryStructureConfig = configurationInfo.getCustomMemoryStructureConfig();
            if (customMemoryStructureConfig != null && customMemoryStructureConfig.isEnabled())
            {
                customCacheConfigSet.Add(customMemoryStructureConfig);
            }
        }
        return CollectionHelper.collectionToArray(customCacheConfigSet, new CustomCacheConfiguration[customCacheConfigSet.Count]);
    }

    /// <summary>
    /// Returns the configurationId from its assoc. className and fieldName
    /// </summary>
    public static long? getConfigIdForClassNameAndFieldName(string className, string fieldName)
    {
        ADLong id = classNameFieldNameConfigIdMap.get(className + "#" + fieldName);
        if (id == null)
        {
            return null;
        }
        return id.get();
    }

    /// <summary>
    /// Returns the <seealso cref="ConfigurationInfo"/> instance for the given configId
    /// </summary>
    /// <param name="configId"> </param>
    /// <returns> </returns>
    public static ConfigurationInfo getConfigInfo(long configId)
    {
        return configInfoMap.get(configId);
    }

    /// <summary>
    /// Updates the configuration cache based on the new config IDs. Removes
    /// any configuraitons present in the cache but not present in the revised
    /// config IDs set.
    /// </summary>
    /// <param name="newConfigIds">      -   revised configuration IDs </param>
    /// <param name="type">              -   Any configuration of this type will be updated.
    ///                           Pass in <code>null</code> to update any configuration. </param>
    public static void updateConfigCache(ADHashSet<long?> newConfigIds, ConfigurationInfo.Type? type)
    {
        // The map serves as a set of the ids to keep; the NULL object is only a placeholder value.
        var tempMap = new ADHashMap<long?, object>();
        foreach (long? id in newConfigIds)
        {
            tempMap.put(id, NULL);
        }
        foreach (long? id in configInfoMap.getAllKeys())
        {
            long localId = id.Value;
            // Only entries whose type equals the given type are pruned, and a null type matches
            // only entries with a null type, not every entry.
            if (configInfoMap.get(localId).getType() == type)
            {
                if (!tempMap.containsKey(localId))
                {
                    // When an id is dropped, every class and class#field mapping pointing to it is
                    // removed too, so no lookup can return an id without a ConfigurationInfo.
                    configInfoMap.remove(localId);
                    // Remove references in supporting maps
                    foreach (string className in classNameConfigIdMap.getAllKeys())
                    {
                        ADLong cfgId = classNameConfigIdMap.get(className);
                        if (cfgId != null && localId == cfgId.get())
                        {
                            classNameConfigIdMap.remove(className);
                        }
                    }
                    foreach (string combinedNames in classNameFieldNameConfigIdMap.getAllKeys())
                    {
                        ADLong cfgId = classNameFieldNameConfigIdMap.get(combinedNames);
                        if (cfgId != null && localId == cfgId.get())
                        {
                            classNameFieldNameConfigIdMap.remove(combinedNames);
                        }
                    }
                }
            }
        }
    }

    private static object NULL = new object();

}
