/*
 * Wraps an error object in the redacting base wrapper, passing the sensitive-message configs, and
 * memoizes the values it returns. The error key and unique key string come straight from the
 * wrapped object. Event summary and detail come from the base class's redacted versions. Each
 * value is computed on its first call and then reused.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.reflect;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public sealed class ProxyErrorObject : RedactedThrowableErrorObjectWrapper, IThrowableErrorObject, IErrorObject
	{
		private readonly IErrorObject realErrorObject;
		private ErrorKey key;
		private string uniqueKeyString;
		private string eventSummaryString;
		private string detailString;

		public ProxyErrorObject(IErrorObject realErrorObject, ADHashSet<SensitiveMessageConfig> configs) : base(realErrorObject, configs)
		{
			this.realErrorObject = realErrorObject;
		}

		public IErrorObject getRealErrorObject()
		{
			return realErrorObject;
		}

		public ErrorKey getErrorKey()
		{
			// Null marks a value not yet computed; a null result from the wrapped object is
			// fetched again on each call.
			if (key == null)
			{
				key = realErrorObject.getErrorKey();
			}
			return key;
		}

		public string getUniqueKeyString()
		{
			if (uniqueKeyString == null)
			{
				uniqueKeyString = realErrorObject.getUniqueKeyString();
			}
			return uniqueKeyString;
		}

		public override string getEventSummary()
		{
			if (eventSummaryString == null)
			{
				eventSummaryString = base.getEventSummary();
			}
			return eventSummaryString;
		}

		public override string getEventDetail()
		{
			if (detailString == null)
			{
				detailString = base.getEventDetail();
			}
			return detailString;
		}

		public override int GetHashCode()
		{
			return realErrorObject.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			ProxyErrorObject other = obj as ProxyErrorObject;
			// Equality and hash follow the wrapped object: two proxies over equal objects are
			// equal, and a proxy compared with a plain object compares its wrapped object with
			// that object.
			return realErrorObject.Equals(other != null ? other.realErrorObject : obj);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("ProxyErrorObject");
			sb.Append("[realErrorObject=").Append(ReflectionUtilityCommon.getClassSimpleName(realErrorObject.GetType()));
			sb.Append(", id=").Append(getId());
			// Reads the unique key from the wrapped object directly, bypassing the cached copy.
			sb.Append(", uniqueKeyString=").Append(realErrorObject.getUniqueKeyString());
			sb.Append(", isApplicationError=").Append(isApplicationErrorEvent());
			sb.Append('}');
			return sb.ToString();
		}
	}
}
