/*
 * Base for error records that carry a non-null cause, an id, two flags and a registered BT key,
 * while subclasses supply naming, summaries, keys and event text. Identity rests on the cause
 * alone: Equals requires the same runtime type and an equal cause, and GetHashCode is the cause's
 * hash, so the id, flags and key are ignored. The count and error code have fixed defaults that a
 * subclass can override.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.spi;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi
{
	public abstract class AErrorObject : IErrorObject
	{
		public const string SEPARATOR = " : ";
		private const int SINGLE_INVOCATION_COUNT = 1;
		/// <summary>
		/// Holds -1 until setId stores a value, and it has no bearing on equality.
		/// </summary>
		private readonly IAgentVolatileLong id = new AgentVolatileLongImpl(-1L);
		private bool applicationError = false;
		/// <summary>
		/// The defaults differ: a new object counts as a transaction error but not as an
		/// application error until the setters below change that.
		/// </summary>
		private bool transactionError = true;
		private readonly object cause;
		private IRegisteredBTKey registeredBTKey;

		protected internal AErrorObject(object cause)
		{

			// Rejecting null here is what lets Equals and GetHashCode call methods on cause
			// without a null check.
			if (cause == null)
			{
				throw new System.ArgumentException("Error cause can't be null");
			}
			this.cause = cause;
		}

		public abstract ErrorType? getType();

		public abstract bool matchName(string name);

		public abstract string getDisplayName();

		public abstract string getSummary();

		public virtual string getSummaryForADD()
		{
			return getSummary();
		}

		public abstract ErrorKey getErrorKey();

		public abstract string getUniqueKeyString();

		public abstract string getEventSummary();

		public abstract string getKeyForEventDetail();

		public abstract string getEventDetail();

		public virtual long getId()
		{
			return id.get();
		}

		public virtual void setId(long id)
		{
			this.id.set(id);
		}

		public virtual bool isApplicationErrorEvent()
		{
			return applicationError;
		}

		public virtual void setApplicationErrorEvent(bool systemError)
		{
			applicationError = systemError;
		}

		public virtual void setIsTransactionError(bool value)
		{
			transactionError = value;
		}

		public virtual bool isTransactionError()
		{
			return transactionError;
		}

		public virtual IRegisteredBTKey getRegisteredBTKey()
		{
			return registeredBTKey;
		}

		public virtual void setRegisteredBTKey(IRegisteredBTKey registeredBTKey)
		{
			this.registeredBTKey = registeredBTKey;
		}

		public virtual int getErrorCode()
		{
			return 0;
		}

		public virtual void setErrorCode(int errorCode)
		{
		}

		public virtual int getCount()
		{
			return SINGLE_INVOCATION_COUNT;
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}

			AErrorObject that = (AErrorObject)o;

			return cause.Equals(that.cause);


		}

		public override int GetHashCode()
		{
			return cause.GetHashCode();
		}
	}
}
