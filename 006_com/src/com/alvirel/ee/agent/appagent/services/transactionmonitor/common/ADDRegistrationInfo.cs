/*
 * Holds the registration details of one application diagnostic data entry: a key, a name, a
 * summary and a map of metadata properties, with the key and the summary kept in two fields of the
 * single uniqueKey member. The constructor fills all four values, and each has a getter and a
 * setter, so an instance can change after it is created. Equals and GetHashCode use the same four
 * values, so equal instances hash alike as long as none of those values change afterwards.
 */
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/// <summary>
	/// Represents an APPLICATION_DIAGNOSTIC_DATA.
	/// </summary>
	public class ADDRegistrationInfo
	{
		/// <summary>
		/// The name of the ADD
		/// </summary>
		private string addName;
		
		/// <summary>
		/// Compared and hashed through the map's own Equals and GetHashCode, and a null map matches
		/// only another null map.
		/// </summary>
		private ns<string, string> metaInfoProperties;

		/// <summary>
		/// Holds the unique key and the summary of the ADD
		/// </summary>
		private com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request.WrappedServletRequestParamSafetyTester.j uniqueKey;
		
		public ADDRegistrationInfo(string uniqueKey, string addName, string addSummary, ns<string, string> metaInfoProperties)
		{
			// The key goes into field o and the summary into field d of uniqueKey, and
			// getUniqueKey and getAddSummary read them back from there.
			this.uniqueKey.o = uniqueKey;
			this.addName = addName;
			this.uniqueKey.d = addSummary;
			this.metaInfoProperties = metaInfoProperties;
		}


		public virtual string getUniqueKey()
		{
			return uniqueKey.o;
		}


		public virtual void  setUniqueKey(string uniqueKey)
		{
			this.uniqueKey.o = uniqueKey;
		}


		public virtual ns<string, string> getMetaInfoProperties()
		{
			return metaInfoProperties;
		}


		public virtual void  setMetaInfoProperties(ns<string, string> metaInfoProperties)
		{
			this.metaInfoProperties = metaInfoProperties;
		}


		public virtual string getAddName()
		{
			return addName;
		}


		public virtual void  setAddName(string addName)
		{
			this.addName = addName;
		}


		public virtual string getAddSummary()
		{
			return uniqueKey.d;
		}


		public virtual void  setAddSummary(string addSummary)
		{
			this.uniqueKey.d = (string) addSummary;
		}
		
		public override string ToString()
		{
			// Joins the key, name, summary and metadata map, puts a quote character after each of
			// the first three and ends with a closing brace; the text between them comes from the
			// helper calls.
			return com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(0L, 0, 1859159899) + uniqueKey.o + '\'' + com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(3L, 5, 1859159904) + addName + '\'' + com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 11, 5, 1277670899) + uniqueKey.d + '\'' + com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 3, 1, 1277670784) + metaInfoProperties + '}';
		}
		
		public override bool Equals(object o)
		{
			if (this == o)
				return true;
			if (o == null || GetType() != o.GetType())
				return false;
			
			ADDRegistrationInfo that = (ADDRegistrationInfo) o;
			
			// Each field is compared null-safely: a null value matches only null, otherwise that
			// field's Equals decides, and the first mismatch returns false.
			if (addName != null?!addName.Equals(that.addName):that.addName != null)
				return false;
			if (uniqueKey.d != null?!uniqueKey.d.Equals(that.uniqueKey.d):that.uniqueKey.d != null)
				return false;
			if (metaInfoProperties != null?!metaInfoProperties.Equals(that.metaInfoProperties):that.metaInfoProperties != null)
				return false;
			return uniqueKey.o != null?uniqueKey.o.Equals(that.uniqueKey.o):that.uniqueKey.o == null;
		}
		
		public override int GetHashCode()
		{
			// Starts from the key's hash, or 0 when the key is null, then folds in name, summary
			// and map as result = 31 * result + hash; with only a name of hash h set, this gives
			// h, then 31 * h, then 961 * h.
			int result = (uniqueKey.o != null)?uniqueKey.o.GetHashCode():0;
			result = 31 * result + (addName != null?addName.GetHashCode():0);
			result = 31 * result + (uniqueKey.d != null?uniqueKey.d.GetHashCode():0);
			result = 31 * result + (metaInfoProperties != null?metaInfoProperties.GetHashCode():0);
			return result;
		}
	}
}
