/*
 * A decorator implementing IErrorObject that forwards every call unchanged to the wrapped error
 * object. Every member is virtual, so a subclass can override selected calls while the rest keep
 * forwarding.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public class ErrorObjectWrapper : IErrorObject
	{
		/// <summary>
		/// Protected internal, so subclasses can reach the wrapped object directly.
		/// </summary>
		protected internal IErrorObject errorObject;

		/// <summary>
		/// Only code in the same assembly can create wrappers. The argument is not checked, so a
		/// null fails on the first forwarded call.
		/// </summary>
		internal ErrorObjectWrapper(IErrorObject errorObject)
		{
			this.errorObject = errorObject;
		}

		public virtual long getId()
		{
			return errorObject.getId();
		}

		public virtual ErrorType? getType()
		{
			return errorObject.getType();
		}

		/// <summary>
		/// Setters write through to the wrapped object, so the wrapper and the wrapped object
		/// always share the same state.
		/// </summary>
		public virtual void setId(long id)
		{
			errorObject.setId(id);
		}

		public virtual bool isApplicationErrorEvent()
		{
			return errorObject.isApplicationErrorEvent();
		}

		public virtual void setApplicationErrorEvent(bool appError)
		{
			errorObject.setApplicationErrorEvent(appError);
		}

		public virtual bool matchName(string name)
		{
			return errorObject.matchName(name);
		}

		public virtual string getDisplayName()
		{
			return errorObject.getDisplayName();
		}

		public virtual string getSummary()
		{
			return errorObject.getSummary();
		}

		public virtual string getSummaryForADD()
		{
			return errorObject.getSummaryForADD();
		}

		public virtual ErrorKey getErrorKey()
		{
			return errorObject.getErrorKey();
		}

		public virtual string getUniqueKeyString()
		{
			return errorObject.getUniqueKeyString();
		}

		public virtual string getEventSummary()
		{
			return errorObject.getEventSummary();
		}

		public virtual string getKeyForEventDetail()
		{
			return errorObject.getKeyForEventDetail();
		}

		public virtual string getEventDetail()
		{
			return errorObject.getEventDetail();
		}

		public virtual void setIsTransactionError(bool value)
		{
			errorObject.setIsTransactionError(value);
		}

		public virtual bool isTransactionError()
		{
			return errorObject.isTransactionError();
		}

		public virtual int getErrorCode()
		{
			return errorObject.getErrorCode();
		}

		public virtual void setErrorCode(int errorCode)
		{
			errorObject.setErrorCode(errorCode);
		}

		public virtual int getCount()
		{
			return errorObject.getCount();
		}

		public virtual IRegisteredBTKey getRegisteredBTKey()
		{
			return errorObject.getRegisteredBTKey();
		}

		public virtual void setRegisteredBTKey(IRegisteredBTKey registeredBTInfo)
		{
			errorObject.setRegisteredBTKey(registeredBTInfo);
		}
	}
}
