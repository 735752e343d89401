/*
 * Holds the criteria for matching one cookie: a nullable match type plus name, value and path
 * patterns, each a StringMatch that may be null. It is a plain mutable holder with no validation;
 * callers fill it through the four-argument constructor or the setters and read the fields back
 * through the getters.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet
{
	using System;

    public class CookieMatchData : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{

		private const long serialVersionUID = 1L;

		private Nullable<ParameterMatchType> matchType;
		private StringMatch name;
		private StringMatch value;
		private StringMatch path;

        public CookieMatchData()
        {
        }

        public CookieMatchData(Nullable<ParameterMatchType> matchType, StringMatch name, StringMatch value, StringMatch path)
        {
            this.matchType = matchType;
            this.name = name;
            this.value = value;
            this.path = path;
        }

		public virtual Nullable<ParameterMatchType> getMatchType()
		{
			return matchType;
		}

		public virtual void setMatchType(Nullable<ParameterMatchType> matchType)
		{
			this.matchType = matchType;
		}

		public virtual StringMatch getName()
		{
			return name;
		}

		public virtual void setName(StringMatch name)
		{
			this.name = name;
		}

		public virtual StringMatch getValue()
		{
			return value;
		}

		public virtual void setValue(StringMatch value)
		{
			this.value = value;
		}

		public virtual StringMatch getPath()
		{
			return path;
		}

		public virtual void setPath(StringMatch path)
		{
			this.path = path;
		}

		/// <summary>
		/// Only name and value appear in the text, so matchType and path are left out; a null
		/// StringMatch adds nothing between its brackets.
		/// </summary>
		public override string ToString()
		{
			return "Cookie Name [" + name + "] Value [" + value + "]";
		}
	}
}
