/*
 * Holds the criteria for matching one HTTP parameter, and in ServletMatchRule also one header: a
 * nullable match type and name and value patterns. Fields are set through the constructor or
 * setters with no checks, and any of them may be null.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet
{
	using System;

    public class HTTPParameterMatchData : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{

		private const long serialVersionUID = 1L;

		private Nullable<ParameterMatchType> matchType;
		private StringMatch name;
		private StringMatch value;

		public HTTPParameterMatchData()
		{
		}

		public HTTPParameterMatchData(Nullable<ParameterMatchType> matchType, StringMatch name, StringMatch value)
		{
			this.matchType = matchType;
			this.name = name;
			this.value = value;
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

		/// <summary>
		/// Unlike the cookie text, the match type is included; a null pattern or match type prints
		/// as nothing inside its brackets.
		/// </summary>
		public override string ToString()
		{
			return "HTTP Parameter Name [" + name + "] Value [" + value + "] - Match Type [" + matchType + "]";
		}
	}
}
