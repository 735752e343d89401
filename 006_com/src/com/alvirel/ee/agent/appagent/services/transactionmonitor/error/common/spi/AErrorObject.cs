/*
 * Base for error objects. It requires a non-null cause and bases equality and hashing on that
 * cause plus the exact runtime type, while the summary, key and event text come from abstract
 * members. It also keeps an id that starts at -1, plus application-error and transaction-error
 * flags that default to false and true. Count 1 and error code 0 are fixed defaults that
 * subclasses may override.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.util.csspecific.atomic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi
{
    public abstract class AErrorObject : IErrorObject
    {

        private const int SINGLE_COUNT = 1;
        private AtomicLong id = new AtomicLong(-1L);

	private Boolean applicationErrrorEvent = false;

	private Boolean transactionError = true;

	private readonly object cause;

	public static readonly String SEPARATOR = ";;;";
	internal String summary;
	internal ErrorKey snapshotKey;

	public abstract Nullable<ErrorType> getType();

    public abstract bool matchName(String name);

    public abstract String getDisplayName();

    public abstract String getSummary();

    public abstract ErrorKey getErrorKey();

    public abstract String getUniqueKeyString();

    public abstract String getEventSummary();

    public abstract String getKeyForEventDetail();

    public abstract String getEventDetail();

    protected internal AErrorObject(object cause) {
	     // Rejecting null here lets Equals and GetHashCode call members of cause without a null
	     // check.
	     if (cause == null) {
	        throw new System.ArgumentException("Missing required value : cause");
	     }
	     this.cause = cause;
    }

	public virtual String getSummaryForADD() {
		return getSummary();
	}

	 public virtual long getId()
     {
         return id.Get();
    }

	 public virtual void setId(long id) {
         this.id.Set(id);
     }

	public virtual bool isApplicationErrorEvent() {
		return applicationErrrorEvent;
	}

	public virtual void setApplicationErrorEvent(bool systemError) {
		this.applicationErrrorEvent = systemError;
	}

	public virtual void setIsTransactionError(bool value) {
		this.transactionError = value;
	}

	public virtual bool isTransactionError() {
		return transactionError;
	}

	public virtual int getErrorCode() { return 0; }

	/// <summary>
	/// The base setter stores nothing, so getErrorCode stays 0 unless a subclass overrides both
	/// methods.
	/// </summary>
	public virtual void setErrorCode(int errorCode) {}

	public virtual int getCount() {
		return SINGLE_COUNT;
	}

	public override bool Equals(Object o) {
		if (this == o)
			return true;
		// Comparing GetType rather than using a type test means two different subclasses wrapping
		// an equal cause are not equal.
		if (o == null || GetType() != o.GetType())
			return false;

		AErrorObject that = (AErrorObject) o;
		return cause.Equals(that.cause);
	}

    public override int GetHashCode()
    {
      return cause.GetHashCode();
	  }
    }
}
