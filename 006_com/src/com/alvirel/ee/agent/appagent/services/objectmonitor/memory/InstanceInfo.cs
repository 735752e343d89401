/*
 * Holds a snapshot of one instance-tracked class: its name, a string property map, its instance
 * count and its shallow size, with ToString producing a one-line summary. The fields are readonly
 * references that are set once in the constructor.
 */
using System.Text;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory
{

	/// <summary>
	/// Acts a struct for storing class, properties, instance count, and shallow size for an instance tracked class.
	/// </summary>
	public class InstanceInfo
	{

		internal readonly string className;
		internal readonly ns<string, string> properties;
		internal readonly long count;
		internal readonly long shallowSize;

		public InstanceInfo(string className, ns<string, string> properties, long count, long shallowSize)
		{
			// Only className is validated. A null properties map is accepted and stored as is.
			if (className == null)
			{
				throw new System.ArgumentException("className can not be null");
			}
			this.className = className;
			// The map is stored by reference, so later changes to it show through getProperties.
			this.properties = properties;
			this.count = count;
			this.shallowSize = shallowSize;
		}

		public override string ToString()
		{
			// A sample output is "InstanceInfo: [className='Foo', properties=…, count=3,
			// shallowSize=48]".
			StringBuilder sb = new StringBuilder();
			sb.Append("InstanceInfo: [");
			sb.Append("className='").Append(className).Append('\'');
			sb.Append(", properties=").Append(properties);
			sb.Append(", count=").Append(count);
			sb.Append(", shallowSize=").Append(shallowSize);
			sb.Append(']');
			return sb.ToString();
		}

		public virtual string getClassName()
		{
			return className;
		}

		public virtual ns<string, string> getProperties()
		{
			return properties;
		}

		public virtual long getCount()
		{
			return count;
		}

		public virtual long getShallowSize()
		{
			return shallowSize;
		}
	}

}
