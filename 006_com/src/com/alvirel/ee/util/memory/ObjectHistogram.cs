/*
 * Holds one measured object's id, class name, total size and error text, plus maps of count and
 * size per contained name. The name and both maps live in an
 * XMLJavaBindingConfig.ObjectHistogramContent object rather than in fields of this class. The map
 * getters return the stored maps themselves, while the AsMap methods build new string-valued maps
 * from them. ToString renders a JSON-like header followed by one line per contained name.
 */
using System;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.util.memory
{

    public class ObjectHistogram
    {
		/// <summary>
		/// Joins count and size within each value built by getContainedObjectDetailAsMap.
		/// </summary>
		public static readonly string SEPARATOR = ";";

		public const char NEW_LINE = '\n';

		/// <summary>
		/// The name and the two maps go into objectHistogramContent, and the remaining values go
		/// into this object's own fields.
		/// </summary>
		public ObjectHistogram(long id, string name, string className, long size, Map<string, com.alvirel.ee.util.spi.BoxedLong> containedObjectCount, Map<string, com.alvirel.ee.util.spi.BoxedDouble> containedObjectSize, string errorSummary)
		{
			this.id = id;
			this.objectHistogramContent.objName = name;
			this.className = className;
			this.size = size;
			this.objectHistogramContent.containedObjectCount = containedObjectCount;
			this.objectHistogramContent.containedObjectSize = containedObjectSize;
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
			return this.objectHistogramContent.objName;
		}

		public virtual string getClassName()
		{
			return className;
		}

		public virtual long getSize()
		{
			return size;
		}

		public virtual Map<string, com.alvirel.ee.util.spi.BoxedLong> getContainedObjectCount()
		{
			return this.objectHistogramContent.containedObjectCount;
		}

		public virtual Map<string, string> getContainedObjectDetailAsMap()
		{
			// Presized to the number of counted names; every key of the count map must also have
			// an entry in the size map, because each size is looked up by the same name.
			Map<string, string> containedObjDetail = new HashMap<string, string>(this.objectHistogramContent.containedObjectCount.Size);
			foreach (string objName in this.objectHistogramContent.containedObjectCount.KeySet)
			{
				// For example, a count of 3 and a size of 24.5 under "A" give "3;24.5";
				// Convert.ToString uses the current culture, so the decimal separator can differ.
				System.Text.StringBuilder objDetail = new System.Text.StringBuilder(Convert.ToString(this.objectHistogramContent.containedObjectCount.get(objName).longValue())).Append(SEPARATOR).Append(Convert.ToString(this.objectHistogramContent.containedObjectSize.get(objName).doubleValue()));
				containedObjDetail.put(objName, objDetail.ToString());
			}
			return containedObjDetail;
		}

		public virtual Map<string, string> getContainedObjectCountAsMap()
		{
			// Unlike the detail map, this one holds only the count text, for example "3" for a
			// count of 3.
			Map<string, string> containedObjCount = new HashMap<string, string>();
			foreach (string objName in this.objectHistogramContent.containedObjectCount.KeySet)
			{
				containedObjCount.put(objName, Convert.ToString(this.objectHistogramContent.containedObjectCount.get(objName).longValue()));
			}
			return containedObjCount;
		}

		public virtual Map<string, com.alvirel.ee.util.spi.BoxedDouble> getContainedObjectSize()
		{
			return this.objectHistogramContent.containedObjectSize;
		}

		public virtual Map<string, string> getContainedObjectSizeAsMap()
		{
			// Keys come from the size map here, so names present only in the count map are left
			// out.
			Map<string, string> containedObjSize = new HashMap<string, string>();
			foreach (string objName in this.objectHistogramContent.containedObjectSize.KeySet)
			{
				containedObjSize.put(objName, Convert.ToString(this.objectHistogramContent.containedObjectSize.get(objName).doubleValue()));
			}
			return containedObjSize;
		}

		public override string ToString()
		{
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
			// With id 7, name x, class C and size 40, the text begins
			// {"id":"7","name":"x","className":"C","size":"40 and the size is followed by a
			// newline and "}; no value is escaped.
			strBuilder.Append("{" + "\"" + "id" + "\"" + ":" + "\"").Append(id).Append("\"" + "," + "\"" + "name" + "\"" + ":" + "\"").Append(this.objectHistogramContent.objName).Append("\"" + "," + "\"" + "className" + "\"" + ":" + "\"").Append(className);
			strBuilder.Append("\"" + "," + "\"" + "size" + "\"" + ":" + "\"").Append(getSize());

			strBuilder.Append('\n').Append("\"" + "}");

			// Each line is the name, then ":[ and the boxed count and size objects' string forms
			// joined by ";", then ]; names come from the count map.
			foreach (string objName in getContainedObjectCount().KeySet)
			{
				strBuilder.Append('\n').Append(objName).Append("\"" + ":" + "[").Append(getContainedObjectCount().get(objName)).Append(";").Append(getContainedObjectSize().get(objName)).Append(']');
			}

			strBuilder.Append('\n');

			return strBuilder.ToString();
		}

		/// <summary>
		/// Created fresh for each histogram, so instances never share name or map slots.
		/// </summary>
		private XMLJavaBindingConfig.ObjectHistogramContent objectHistogramContent = new XMLJavaBindingConfig.ObjectHistogramContent();

		private long id;

		private string className;
		private long size;
		private string errorMessage;
	}

}
