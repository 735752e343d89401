using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
	using RalbevelSerializable = com.alvirel.ee.RalbevelSerializable;
	using Serializable = AlviRel.Utils.Wrappers.Serializable;

	/// <summary>
	/// Data record tying an exception message to the ApplicationDiagnosticData it belongs to.
	/// </summary>
	public class StackTrace : RalbevelSerializable, Serializable
	{

		/// <summary>
		/// delimiter in exception messages to join 'throwable.getMessage'
		/// and the message of the throwable's cause </summary>
		public const string CAUSE_MESSAGE_DELIMITER = "__AD_CMSG__";

		/// <summary>
		/// Serialization version marker for this record.
		/// </summary>
		private const long serialVersionUID = 1L;

		/// <summary>
		/// the corresponding ApplicationDiagnosticData's id
		/// </summary>
		private long applicationDiagnosticDataId;

		/// <summary>
		/// the corresponding ApplicationDiagnosticData's name
		/// </summary>
		private string applicationDiagnosticDataName;

		/// <summary>
		/// exception message
		/// </summary>
		private string exceptionMessage;

		/// <summary>
		/// The parameterless constructor leaves the id at zero and both strings null.
		/// </summary>
		public StackTrace()
		{
		  // goes with the explicit ctor listed below
		}

		/// <summary>
		/// Sets only the id and message; the name stays null until setApplicationDiagnosticDataName
		/// is called.
		/// </summary>
		public StackTrace(long applicationDiagnosticDataId, string exceptionMessage)
		{
		  setApplicationDiagnosticDataId(applicationDiagnosticDataId);
		  setExceptionMessage(exceptionMessage);
		}

		public virtual long getApplicationDiagnosticDataId()
		{
		  return applicationDiagnosticDataId;
		}
		public virtual void setApplicationDiagnosticDataId(long applicationDiagnosticDataId)
		{
		  this.applicationDiagnosticDataId = applicationDiagnosticDataId;
		}

		public virtual string getApplicationDiagnosticDataName()
		{
		  return applicationDiagnosticDataName;
		}
		/// <summary>
		/// The parameter name differs from the field, but the value is stored as the name.
		/// </summary>
		public virtual void setApplicationDiagnosticDataName(string applicationDiagnosticDataSummary)
		{
		  this.applicationDiagnosticDataName = applicationDiagnosticDataSummary;
		}

		public virtual string getExceptionMessage()
		{
		  return exceptionMessage;
		}
		/// <summary>
		/// The message may hold an exception message and its cause's message joined by
		/// CAUSE_MESSAGE_DELIMITER; it is stored as given, without splitting.
		/// </summary>
		public virtual void setExceptionMessage(string exceptionMessage)
		{
		  this.exceptionMessage = exceptionMessage;
		}


	}

}
