/*
 * Holds the naming scheme type as a string with its name/value properties, both set and read by
 * reference with no checks.
 */
using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
	/// <summary>
	/// How discovered transactions are named: the naming scheme type and its properties.
	/// </summary>
	[Serializable]
	public class DiscoveryNamingConfig : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		private string namingSchemeType;
		private NameValuePair[] properties;

		public virtual string getNamingSchemeType()
		{
			return namingSchemeType;
		}

		public virtual void setNamingSchemeType(string namingSchemeType)
		{
			this.namingSchemeType = namingSchemeType;
		}

		public virtual NameValuePair[] getProperties()
		{
			return properties;
		}

		public virtual void setProperties(NameValuePair[] properties)
		{
			this.properties = properties;
		}

		public override string ToString()
		{
			// string.Join calls each element's ToString and prints a null element as empty. For
			// example, two properties come out as "x, y", while a null array prints "null".
			return "DiscoveryNamingConfig{namingSchemeType=" + namingSchemeType + ", properties=" + (properties == null ? "null" : string.Join<NameValuePair>(", ", properties)) + "}";
		}
	}
}
