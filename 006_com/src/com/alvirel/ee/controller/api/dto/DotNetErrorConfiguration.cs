/*
 * Extends the base error configuration with switches for four .NET logging sources and an array of
 * per-entity .NET error configurations. getDefaultDotNetValue builds a starting instance, and
 * ToString extends the base text in place.
 */
namespace com.alvirel.ee.controller.api.dto
{
	using System.Text;
	using com.alvirel.ee.util.collections;
	using Serializable = AlviRel.Utils.Wrappers.Serializable;

	public class DotNetErrorConfiguration : ErrorConfiguration
	{
		private const long serialVersionUID = 1L;
		private bool disableSystemTrace;
		private bool disableEventLog;
		private bool disableNLog;
		private bool disableLog4NetLogging;
		private DotNetEntityErrorConfiguration[] dotNetEntityErrorConfigurations;

		public virtual bool isDisableSystemTrace()
		{
			return this.disableSystemTrace;
		}

		public virtual void setDisableSystemTrace(bool disableSystemTrace)
		{
			this.disableSystemTrace = disableSystemTrace;
		}

		public virtual bool isDisableEventLog()
		{
			return this.disableEventLog;
		}

		public virtual void setDisableEventLog(bool disableEventLog)
		{
			this.disableEventLog = disableEventLog;
		}

		public virtual bool isDisableNLog()
		{
			return disableNLog;
		}

		public virtual void setDisableNLog(bool disableNLog)
		{
			this.disableNLog = disableNLog;
		}

		public virtual bool isDisableLog4NetLogging()
		{
			return disableLog4NetLogging;
		}

		public virtual void setDisableLog4NetLogging(bool disableLog4NetLogging)
		{
			this.disableLog4NetLogging = disableLog4NetLogging;
		}

		public virtual DotNetEntityErrorConfiguration[] getDotNetEntityErrorConfigurations()
		{
			return dotNetEntityErrorConfigurations;
		}

		public virtual void setDotNetEntityErrorConfigurations(DotNetEntityErrorConfiguration[] dotNetEntityErrorConfigurations)
		{
			this.dotNetEntityErrorConfigurations = dotNetEntityErrorConfigurations;
		}

		/// <summary>
		/// Only the two capture and mark-as-error settings are turned on. Every disable flag stays
		/// false, and the entity array stays null.
		/// </summary>
		public static DotNetErrorConfiguration getDefaultDotNetValue()
		{
			DotNetErrorConfiguration defaultDotNetValue = new DotNetErrorConfiguration();
			defaultDotNetValue.setCaptureLoggerErrorAndFatalMessages(true);
			defaultDotNetValue.setMarkTransactionAsErrorOnErrorMessageLog(true);
			return defaultDotNetValue;
		}

		/// <summary>
		/// Drops the last character of the base text, appends the .NET fields, and closes with ']'.
		/// For example, base text "X[a=1]" becomes "X[a=1, disableSystemTrace=False, ...,
		/// dotnetEntityErrorConfigurations=...]". An empty base string would make Remove throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(base.ToString());
			sb.Remove(sb.Length - 1, 1);
			sb.Append(", disableSystemTrace=").Append(isDisableSystemTrace());
			sb.Append(", disableEventLog=").Append(isDisableEventLog());
			sb.Append(", disableNLog=").Append(isDisableNLog());
			sb.Append(", disableLog4NetLogging=").Append(isDisableLog4NetLogging());
			sb.Append(", dotnetEntityErrorConfigurations=").Append(CollectionHelper.arrayToString(dotNetEntityErrorConfigurations));
			sb.Append(']');
			return sb.ToString();
		}
	}

}
