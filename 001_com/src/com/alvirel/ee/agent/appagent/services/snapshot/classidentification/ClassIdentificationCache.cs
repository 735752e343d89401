/*
 * Caches, per class name, the call type and display name used to identify calls. addClassMapping
 * converts the call type and stores both in a concurrent map, and hasMappingForClassName and
 * getComponentName read that map by the same exact name. The constructor's rule engine and the
 * register and unregister methods never touch the map, so only addClassMapping fills it.
 */
using com.alvirel.ee.agent.appagent.services.snapshot.classidentification;

namespace com.alvirel.ee.agent.appagent.services.snapshot.classidentification
{
	using CallType = com.alvirel.ee.controller.api.constants.CallType;
	using ITransformationRuleEngine = com.alvirel.ee.agent.appagent.services.bciengine.spi.ITransformationRuleEngine;
	using ClassFilter = com.alvirel.ee.agent.appagent.services.bciengine.spi.filters.ClassFilter;
	using CallIdentificationData = com.alvirel.ee.agent.appagent.services.snapshot.spi.CallIdentificationData;
	using com.alvirel.ee.util.csspecific.collections;
	using CallTypeConverter = com.alvirel.ee.util.dtoconvert.CallTypeConverter;
	using AlviRel.Common.Translation;

	/// <summary>
	/// This is a classname to callType,displayname mapping cache.
	/// </summary>
	public class ClassIdentificationCache
	{
		public ClassIdentificationCache(ITransformationRuleEngine ruleEngine)
		{
		}

		[JavaNotImplemented]
		public void registerIdentificationRule(ClassFilter classFilter, CallType? callType)
		{
		}

		[JavaNotImplemented]
		public void unregisterIdentificationRule(ClassFilter classFilter)
		{
		}

		private readonly ADConcurrentHashMap<string, CallIdentificationData> classNameVsComponentType = new ADConcurrentHashMap<string, CallIdentificationData>();

		/// <summary>
		/// Check this before getComponentName to tell an absent name from a stored one.
		/// </summary>
		public bool hasMappingForClassName(string className)
		{
			return classNameVsComponentType.containsKey(className);
		}

		public void addClassMapping(string className, CallType? callType, string displayName)
		{
			// Conversion happens once on insert, so readers get the converted call type rather
			// than the one passed in.
			classNameVsComponentType.put(className, new CallIdentificationData(CallTypeConverter.convert(callType), displayName));
		}

		public CallIdentificationData getComponentName(string className)
		{
			return classNameVsComponentType.get(className);
		}
	}

}
