/*
 * Describes one monitored object for the memory monitor, holding it only weakly so that the record
 * itself does not keep the object alive. All three constructors pass through the private one,
 * which captures the target, its identifying strings and its class name. The public constructors
 * then add either a configuration id or a size, histogram and collection kind. Getters expose
 * these fields, and ToString renders a short summary that still works after the target has been
 * collected.
 */
using AlviRel.Log;
using AlviRel.Utils.Wrappers;

using System;
using System.Collections.Concurrent;
using System.Text;

using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.memory;

using com.alvirel.ee.controller.api.constants;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory
{
	public class MemoryInfo
	{

		public enum COLLECTION_TYPE
		{
			MAP,
			COLLECTION,
			UNKNOWN
		}

		/// <summary>
		/// Weak so the monitored object can still be garbage collected; getObject returns null once
		/// it is gone.
		/// </summary>
		private AlviRel.Utils.Wrappers.WeakReference<object> obj;
		private string uniqueKey;
		/// <summary>
		/// Stays -1 unless the constructor taking a size is used, so callers of getSize must treat
		/// -1 as "not measured".
		/// </summary>
		private long size = -1;
		private string className;
		private string name;
		private string description;
		private long? configId;
		private ApplicationDiagnosticDataType? addType;
		private ADMap<string, string> properties;
		private ObjectHistogram histogram;
		/// <summary>
		/// Left null by the constructor taking a configuration id, in which case both isCollection
		/// and isMap report false.
		/// </summary>
		private COLLECTION_TYPE? collectionType;

		/// <summary>
		/// obj must be non-null, since its GetType is called here to record the class name.
		/// </summary>
		private MemoryInfo(object obj, string uniqueKey, string objectName, string description, ADMap<string, string> properties, ApplicationDiagnosticDataType? addType)
		{
			this.obj = new AlviRel.Utils.Wrappers.WeakReference<object>(obj);
			this.uniqueKey = uniqueKey;
			this.name = objectName;
			this.description = description;
			this.properties = properties;
			this.addType = addType;
			// The class name is captured now so it stays available after the weak target has been
			// collected.
			this.className = ReflectionUtilityCommon.getName(obj.GetType());
		}

		public MemoryInfo(object obj, string uniqueKey, string objectName, string description, ADMap<string, string> properties, long? configId, ApplicationDiagnosticDataType? addType) : this(obj, uniqueKey, objectName, description, properties, addType)
		{
			this.configId = configId;
		}

		/// <summary>
		/// Used when a size and histogram are already known. configId stays null on this path, and
		/// histogram stays null on the other public path.
		/// </summary>
		public MemoryInfo(object obj, string uniqueKey, string objectName, string description, ADMap<string, string> properties, ApplicationDiagnosticDataType? addType, long size, ObjectHistogram histogram, COLLECTION_TYPE? collectionType) : this(obj, uniqueKey, objectName, description, properties, addType)
		{
			this.size = size;
			this.histogram = histogram;
			// A null kind becomes UNKNOWN, so neither isCollection nor isMap will report true for
			// it.
			this.collectionType = collectionType == null ? COLLECTION_TYPE.UNKNOWN : collectionType;
		}

		/// <summary>
		/// Each call may yield null if the object has been collected since construction.
		/// </summary>
		public virtual object getObject()
		{
			return obj.get();
		}

		public virtual string getUniqueKey()
		{
			return uniqueKey;
		}

		public virtual string getName()
		{
			return name;
		}

		public virtual string getDescription()
		{
			return description;
		}

		public virtual long? getConfigId()
		{
			return configId;
		}

		public virtual ApplicationDiagnosticDataType? getAddType()
		{
			return addType;
		}

		public virtual ADMap<string, string> getProperties()
		{
			return properties;
		}

		public virtual long getSize()
		{
			return size;
		}

		public virtual ObjectHistogram getHistogram()
		{
			return histogram;
		}

		public virtual bool isCollection()
		{
			return collectionType == COLLECTION_TYPE.COLLECTION;
		}

		public virtual bool isMap()
		{
			return collectionType == COLLECTION_TYPE.MAP;
		}

		public virtual string getClassName()
		{
			return className;
		}

		/// <summary>
		/// Size, configId and histogram are not printed. A collected target is shown as "object
		/// GCed" instead of its runtime class name.
		/// </summary>
		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder();
			buffer.Append("MemoryInfo");
			object target = getObject();
			if (target == null)
			{
				buffer.Append("[ object GCed");
			}
			else
			{
				buffer.Append("[ obj=").Append(com.alvirel.ee.util.reflect.ReflectionUtilityCommon.getName(target.GetType()));
			}
			buffer.Append(", uniqueKey='").Append(uniqueKey).Append('\'');
			buffer.Append(", name='").Append(name).Append('\'');
			buffer.Append(", type='").Append(addType).Append('\'');
			buffer.Append(", description='").Append(description).Append('\'');
			buffer.Append(", properties=").Append(properties);
			buffer.Append(']');
			return buffer.ToString();
		}
	}
}
