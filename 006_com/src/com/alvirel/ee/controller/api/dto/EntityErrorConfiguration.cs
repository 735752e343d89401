/*
 * Holds the error settings for one entity: ignore lists, custom loggers, HTTP error codes,
 * redirect pages and message patterns. Each of these is stored as a nullable array without
 * copying. ToString prints every field in a fixed bracketed format. A subclass rewrites the
 * opening "EntityErrorConfiguration[" of that text.
 */
namespace com.alvirel.ee.controller.api.dto
{
	using System.Text;
	using StringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;
	using com.alvirel.ee.util.collections;
	using Serializable = AlviRel.Utils.Wrappers.Serializable;

	public class EntityErrorConfiguration : APersistentObject
	{
		private const long serialVersionUID = 1L;
		/// <summary>
		/// The id and type here are strings, unlike the typed pair in EntityDefinition.
		/// </summary>
		private string entityId;
		private string entityType;
		private string[] ignoreExceptions;
		private string[] ignoreLoggerNames;
		private CustomLoggerDefinition[] customerLoggerDefinitions;
		private HttpErrorReturnCode[] httpErrorReturnCodes;
		private ErrorRedirectPage[] errorRedirectPages;
		private StringMatch[] ignoreExceptionMsgPatterns;
		private StringMatch[] ignoreLoggerMsgPatterns;

		public virtual string getEntityId()
		{
			return entityId;
		}

		public virtual void setEntityId(string entityId)
		{
			this.entityId = entityId;
		}

		public virtual string getEntityType()
		{
			return entityType;
		}

		public virtual void setEntityType(string entityType)
		{
			this.entityType = entityType;
		}

		public virtual string[] getIgnoreExceptions()
		{
			return ignoreExceptions;
		}

		public virtual void setIgnoreExceptions(string[] ignoreExceptions)
		{
			this.ignoreExceptions = ignoreExceptions;
		}

		public virtual string[] getIgnoreLoggerNames()
		{
			return ignoreLoggerNames;
		}

		public virtual void setIgnoreLoggerNames(string[] ignoreLoggerNames)
		{
			this.ignoreLoggerNames = ignoreLoggerNames;
		}

		public virtual CustomLoggerDefinition[] getCustomerLoggerDefinitions()
		{
			return customerLoggerDefinitions;
		}

		public virtual void setCustomerLoggerDefinitions(CustomLoggerDefinition[] customerLoggerDefinitions)
		{
			this.customerLoggerDefinitions = customerLoggerDefinitions;
		}

		public virtual HttpErrorReturnCode[] getHttpErrorReturnCodes()
		{
			return httpErrorReturnCodes;
		}

		public virtual void setHttpErrorReturnCodes(HttpErrorReturnCode[] httpErrorReturnCodes)
		{
			this.httpErrorReturnCodes = httpErrorReturnCodes;
		}

		public virtual ErrorRedirectPage[] getErrorRedirectPages()
		{
			return errorRedirectPages;
		}

		public virtual void setErrorRedirectPages(ErrorRedirectPage[] errorRedirectPages)
		{
			this.errorRedirectPages = errorRedirectPages;
		}

		public virtual StringMatch[] getIgnoreExceptionMsgPatterns()
		{
			return ignoreExceptionMsgPatterns;
		}

		public virtual void setIgnoreExceptionMsgPatterns(StringMatch[] ignoreExceptionMsgPatterns)
		{
			this.ignoreExceptionMsgPatterns = ignoreExceptionMsgPatterns;
		}

		public virtual StringMatch[] getIgnoreLoggerMsgPatterns()
		{
			return ignoreLoggerMsgPatterns;
		}

		public virtual void setIgnoreLoggerMsgPatterns(StringMatch[] ignoreLoggerMsgPatterns)
		{
			this.ignoreLoggerMsgPatterns = ignoreLoggerMsgPatterns;
		}

		/// <summary>
		/// DotNetEntityErrorConfiguration.ToString replaces the exact prefix
		/// "EntityErrorConfiguration[", so that prefix must stay as it is. A null string field
		/// appends nothing, so an id of "42" with no type gives
		/// "EntityErrorConfiguration[entityId=42, entityType=, ...]". Each array is printed through
		/// CollectionHelper.arrayToString.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("EntityErrorConfiguration");
			sb.Append("[entityId=").Append(entityId);
			sb.Append(", entityType=").Append(entityType);
			sb.Append(", ignoreExceptions=").Append(CollectionHelper.arrayToString(ignoreExceptions));
			sb.Append(", ignoreLoggerNames=").Append(CollectionHelper.arrayToString(ignoreLoggerNames));
			sb.Append(", customerLoggerDefinitions=").Append(CollectionHelper.arrayToString(customerLoggerDefinitions));
			sb.Append(", httpErrorReturnCodes=").Append(CollectionHelper.arrayToString(httpErrorReturnCodes));
			sb.Append(", errorRedirectPages=").Append(CollectionHelper.arrayToString(errorRedirectPages));
			sb.Append(", ignoreExceptionMsgPatterns=").Append(CollectionHelper.arrayToString(ignoreExceptionMsgPatterns));
			sb.Append(", ignoreLoggerMsgPatterns=").Append(CollectionHelper.arrayToString(ignoreLoggerMsgPatterns));
			sb.Append(']');
			return sb.ToString();
		}
	}

}
