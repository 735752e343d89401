/*
 * Holds what the object monitor records about one tracked object: the object behind a bt<object>
 * wrapper, its key, name, description, property map, diagnostic type, optional config id, and the
 * class name captured when the record is made. All three constructors run the private one first,
 * which sets the shared fields. The public ones then add either a config id, or a size, histogram
 * and collection kind. Apart from getObject, which reads through the wrapper on every call, the
 * getters only return fields set at construction.
 */
using System.Text;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.memory;
using com.alvirel.ee.util.reflect;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory
{
    public class MemoryInfo {
        private string uniqueKey;
        private string description;
        private long? configId;
        private com.alvirel.ee.util.csspecific.collections.ns<string, string> properties;
        private com.alvirel.ee.util.memory.ObjectHistogram histogram;
        private COLLECTION_TYPE? collectionType;
        private long size;
        private bt<object> objectRef;
        private string name;
        private ApplicationDiagnosticDataType? addType;
        private string className;
        public enum COLLECTION_TYPE {MAP,COLLECTION,UNKNOWN};
        private MemoryInfo(object obj,
                           string uniqueKey,
                           string objectName,
                           string description,
                           ns<string, string> properties,
                           ApplicationDiagnosticDataType? addType)
        {
            // -1 marks a size that was never given; the config-id constructor never replaces it,
            // so callers of getSize must expect -1.
            size = -1;
            objectRef = new bt<object>(obj);
            name = objectName;

            this.uniqueKey = uniqueKey;
            this.description = description;
            this.properties = properties;
            this.addType = addType;
            // obj is dereferenced here, so a null obj throws from every constructor; the class
            // name is taken once, while the object is still in hand.
            this.className = ho.cc(obj.GetType());
        }

        public MemoryInfo(object obj,
                          string uniqueKey,
                          string objectName,
                          string description,
                          ns<string, string> properties,
                          long? configId,
                          ApplicationDiagnosticDataType? addType)
            : this(obj, uniqueKey, objectName, description, properties, addType)
        {
            // This path leaves histogram and collectionType null, so getHistogram returns null and
            // isCollection and isMap both return false.
            this.configId = configId;
        }

        public MemoryInfo(object obj,
                          string uniqueKey,
                          string objectName,
                          string description,
                          ns<string, string> properties,
                          ApplicationDiagnosticDataType? addType,
                          long size,
                          ObjectHistogram histogram,
                          COLLECTION_TYPE? collectionType)
            : this(obj, uniqueKey, objectName, description, properties, addType)
        {
            this.size = size;
            this.histogram = histogram;
            // A null kind is stored as UNKNOWN, so isCollection and isMap both return false for
            // it, the same as on the config-id path.
            this.collectionType = (collectionType != null) ? collectionType : COLLECTION_TYPE.UNKNOWN;
        }

        public virtual object getObject()
        {
            return objectRef.qx();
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

        public virtual ns<string, string> getProperties()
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
            return (collectionType == COLLECTION_TYPE.COLLECTION);
        }

        public virtual bool isMap()
        {
            return (collectionType == COLLECTION_TYPE.MAP);
        }
        public virtual string getClassName()
        {
            return className;
        }
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("ObjectInfo [");
            // The null branch keeps ToString from throwing if getObject returns null.
            object obj = getObject();
            if (obj != null)
            {
                sb.Append("obj=").Append(ho.cc(obj.GetType()));
            }
            else
            {
                sb.Append("obj=null");
            }
            // Size, histogram, config id and the stored className are left out of this text; the
            // class shown above is recomputed from the current object.
            sb.Append(", uniqueKey='").Append(uniqueKey).Append('\'');
            sb.Append(", objectName='").Append(name).Append('\'');
            sb.Append(", type='").Append(addType).Append('\'');
            sb.Append(", description='").Append(description).Append('\'');
            sb.Append(", properties=").Append(properties);
            sb.Append(']');
            return sb.ToString();
        }
    }
}
