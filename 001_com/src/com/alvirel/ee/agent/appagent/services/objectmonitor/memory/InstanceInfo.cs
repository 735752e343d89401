/*
 * Holds one class name with its metadata map, instance count and total shallow size. The values
 * are fixed by the constructor and read through the getters, but the fields are internal, so other
 * code in the same assembly can still write them.
 */
using com.alvirel.ee.util.csspecific.collections;
using System;
using System.Linq;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory
{
    using ADMap = ADMap<string, string>;

    /// <summary>Stores information related to the known instances of a class.</summary>
    public class InstanceInfo
    {
        internal string className;

        /// <summary>Metadata for the instances described by this InstanceInfo.</summary>
        internal ADMap properties;

        /// <summary>Number of instances.</summary>
        internal long count;

        /// <summary>Total shallow size of the instances.</summary>
        internal long shallowSize;

        /// <summary>
        /// Only className is checked. A null properties map is accepted, and ToString then appends
        /// nothing for it.
        /// </summary>
        public InstanceInfo(string className, ADMap properties, long count, long shallowSize)
        {
            // A null name throws ArgumentException rather than ArgumentNullException.
            if (className == null)
            {
                throw new System.ArgumentException("Class name must be specified");
            }
            this.className = className;
            this.properties = properties;
            this.count = count;
            this.shallowSize = shallowSize;
        }

        /// <summary>
        /// Produces text such as InstanceInfo[className ='Foo', properties =..., count =3,
        /// shallowSize =96], where the map part is whatever the map's own ToString returns.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("InstanceInfo");
            sb.Append("[className ='").Append(className).Append('\'');
            sb.Append(", properties =").Append(properties);
            sb.Append(", count =").Append(count);
            sb.Append(", shallowSize =").Append(shallowSize);
            sb.Append(']');
            return sb.ToString();
        }

        public virtual string getClassName()
        {
            return className;
        }

        public virtual ADMap getProperties()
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
