/*
 * Holds the memory summary of one object: its id, name, class name and total size, an optional
 * error message, and two maps from contained type name to instance count and to byte size. The
 * getters hand out the stored maps themselves, while the AsMap methods build new string maps from
 * the counters' current values for reporting. The maps are kept by reference, so later changes to
 * the counters show up in these results and in ToString.
 */
using System;
using System.Text;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using AlviRel.Common.Translation;

namespace com.alvirel.ee.util.memory
{
	public class ObjectHistogram
	{
		/// <summary>
		/// Joins count and size in the values built by getContainedObjectDetailAsMap.
		/// </summary>
		public const string SEPARATOR = ":";
		public const char NEW_LINE = '\n';
		private long id;
		private string name;
		private string className;
		private long size;
		private ADMap<string, IAgentAtomicInteger> containedObjectCount;
		private ADMap<string, IAgentAtomicLong> containedObjectSize;
		private string errorMessage;
		public ObjectHistogram(long id, string name, string className, long size, ADMap<string, IAgentAtomicInteger> containedObjectCount, ADMap<string, IAgentAtomicLong> containedObjectSize, string errorSummary)
		{
			this.id = id;
			this.name = name;
			this.className = className;
			this.size = size;
			this.containedObjectCount = containedObjectCount;
			this.containedObjectSize = containedObjectSize;
			this.errorMessage = errorSummary;
		}
		public virtual long getId()
		{
			return id;
		}
		public virtual void setId(long id)
		{
			this.id = id;
		}
		public virtual string getErrorMessage()
		{
			return errorMessage;
		}
		public virtual void setErrorMessage(string errorMessage)
		{
			this.errorMessage = errorMessage;
		}
		public virtual string getName()
		{
			return name;
		}
		public virtual string getClassName()
		{
			return className;
		}
		public virtual long getSize()
		{
			return size;
		}
		public virtual ADMap<string, IAgentAtomicInteger> getContainedObjectCount()
		{
			return containedObjectCount;
		}
		/// <summary>
		/// Walks the names of the count map and looks each up in the size map too, so both maps
		/// need the same names; a count of 3 and size of 120 become "3:120".
		/// </summary>
		public virtual ADMap<string, string> getContainedObjectDetailAsMap()
		{
			// Sized to the count map, since it gets exactly one entry per name.
			ADMap<string, string> containedObjectCountAsMap = new ADHashMap<string, string>(containedObjectCount.Count);
			foreach (string objectName in containedObjectCount.Keys)
			{
				StringBuilder objectCountAndSize = new StringBuilder(Convert.ToString(containedObjectCount.get(objectName).get())).Append(SEPARATOR).Append(Convert.ToString(containedObjectSize.get(objectName).get()));
				containedObjectCountAsMap.put(objectName, objectCountAndSize.ToString());
			}
			return containedObjectCountAsMap;
		}
		/// <summary>
		/// Covers only names in the count map; getContainedObjectSizeAsMap covers only names in the
		/// size map.
		/// </summary>
		public virtual ADMap<string, string> getContainedObjectCountAsMap()
		{
			ADMap<string, string> containedObjectCountAsMap = new ADHashMap<string, string>();
			foreach (string objectName in containedObjectCount.Keys)
			{
				containedObjectCountAsMap.put(objectName, Convert.ToString(containedObjectCount.get(objectName).get()));
			}
			return containedObjectCountAsMap;
		}
		public virtual ADMap<string, IAgentAtomicLong> getContainedObjectSize()
		{
			return containedObjectSize;
		}
		public virtual ADMap<string, string> getContainedObjectSizeAsMap()
		{
			ADMap<string, string> containedObjectSizeAsMap = new ADHashMap<string, string>();
			foreach (string objectName in containedObjectSize.Keys)
			{
				containedObjectSizeAsMap.put(objectName, Convert.ToString(containedObjectSize.get(objectName).get()));
			}
			return containedObjectSizeAsMap;
		}
		/// <summary>
		/// Lists each contained name on its own line, writing the counter objects themselves into
		/// the text.
		/// </summary>
		public override string ToString()
		{
			StringBuilder toStringBuilder = new StringBuilder();
			toStringBuilder.Append("id " + id.ToString() + ", name " + name + ", classname " + className);
			toStringBuilder.Append("Total Size = ").Append(getSize());
			toStringBuilder.Append(NEW_LINE).Append("Content Summary");
			foreach (string itemName in getContainedObjectCount().Keys)
			{
				toStringBuilder.Append(NEW_LINE).Append(itemName).Append(": instance count [").Append(getContainedObjectCount().get(itemName)).Append("], size in bytes [").Append(getContainedObjectSize().get(itemName)).Append(']');
			}
			toStringBuilder.Append(NEW_LINE);
			return toStringBuilder.ToString();
		}
	}
}
