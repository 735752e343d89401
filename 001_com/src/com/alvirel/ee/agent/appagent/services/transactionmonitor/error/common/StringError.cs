/*
 * Base for errors identified by a plain string key. Subclasses supply the summary and set key and
 * name. The event summary and event detail both reuse the summary, and the detail key reuses the
 * unique key. The ErrorKey is built from key on first request and cached.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{

	public abstract class StringError : AErrorObject
	{

		protected internal string key;
		protected internal string name;
		protected internal string summary;
		private StringErrorKey errorKey;
		
		public abstract override string getSummary();

		protected internal StringError(object cause) : base(cause)
		{
			// key is still null here unless set during base construction, so a cause that is an
			// IErrorObject supplies its detail key; subclasses may overwrite it afterwards.
			if (key == null && cause is IErrorObject)
			{
				key = ((IErrorObject)cause).getKeyForEventDetail();
			}
		}

		public override ErrorKey getErrorKey()
		{
			// Built lazily and cached, so a change to key after the first call does not change the
			// returned key.
			if (errorKey == null)
			{
				errorKey = new StringErrorKey(key);
			}
			return errorKey;
		}

		public override string getUniqueKeyString()
		{
			return key;
		}

		public override string getEventSummary()
		{
			return getSummary();
		}

		public override string getEventDetail()
		{
			return getSummary();
		}

		public override string getKeyForEventDetail()
		{
			return getUniqueKeyString();
		}

		public override string getDisplayName()
		{
			return name;
		}

		public override bool matchName(string name)
		{
			// Exact string comparison against the stored name.
			return this.name.Equals(name);
		}
	}
}
