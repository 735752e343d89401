using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.spi
{
	/// <summary>
	/// Allow agent plug in component to report an error
	/// </summary>
	public interface IErrorObject
	{
		/// <returns> unique id of the error object </returns>
		 long getId();

		 /// <returns> type of the error object </returns>
		 System.Nullable<com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi.ErrorType> getType();

		 /// <summary>
		 /// The id is assigned after creation through this setter.
		 /// </summary>
		 void setId(System.Int64 id);

		 /// <summary>
		 /// Marks whether this is an application error event.
		 /// </summary>
		 System.Boolean isApplicationErrorEvent();

		 void setApplicationErrorEvent(System.Boolean appError);

		 /// <summary>
		 /// True when the error matches the given name.
		 /// </summary>
		 System.Boolean matchName(System.String name);

		 System.String getDisplayName();

		 /// <returns> appropriate summary to be used </returns>
		 System.String getSummary();

		 /// <returns> A summary string to display for the ADD </returns>
		 System.String getSummaryForADD();

		 /// <summary>
		 /// Key for grouping errors; ErrorKey requires consistent Equals and GetHashCode.
		 /// </summary>
		 com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi.ErrorKey getErrorKey();

		 /// <summary>
		 /// The key expressed as a string.
		 /// </summary>
		 System.String getUniqueKeyString();

		 /// <summary>
		 /// gets summary of event - including any exceptions string, or error code, and perhaps a bunch of stuff from cookies, etc
		 /// </summary>
		 System.String getEventSummary();

		 /// <returns> id for putting in links </returns>
		 System.String getKeyForEventDetail();

		 /// <returns> description of the event, including everything from cookies, request headers, etc </returns>
		 System.String getEventDetail();

		 /// <summary>
		 /// Marks whether the controller treats this as a transaction error.
		 /// </summary>
		 void setIsTransactionError(System.Boolean value);

		 /// <returns> true or false is this error object an transaction error in controller </returns>
		 System.Boolean isTransactionError();

		 /// <summary>
		 /// Numeric error code, set through setErrorCode.
		 /// </summary>
		 System.Int32 getErrorCode();

		 void setErrorCode(System.Int32 errorCode);

         /// <summary>
         /// Number of occurrences counted for this error.
         /// </summary>
         int getCount();
	}
}
