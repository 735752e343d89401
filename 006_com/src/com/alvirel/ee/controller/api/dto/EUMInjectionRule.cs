namespace com.alvirel.ee.controller.api.dto
{
	using ArrayUtilsHelper = com.alvirel.ee.util.collections.ArrayUtilsHelper;
	using POJOMethodDefinition = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.POJOMethodDefinition;
	using MethodInvocationDataGathererConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.MethodInvocationDataGathererConfig;

	/// <summary>
	/// A rule for EUM JS injection within AlviRel bytecode instrumentation 
	/// </summary>
	public class EUMInjectionRule : APersistentObject
	{
		/// <summary>
		/// Version number for serialized copies; change it only for an incompatible serialized
		/// form.
		/// </summary>
		private const long serialVersionUID = 1L;

		/// <summary>
		/// Whether this rule is enabled or not
		/// </summary>
		private bool enabled;

		/// <summary>
		/// The name of the rule
		/// </summary>
		private string name;

		/// <summary>
		/// The method instrumented (in rule) with write access.
		/// </summary>
		private POJOMethodDefinition instrumentationMethod;

		/// <summary>
		/// In the method instrumented, the method which the getter is invoked on.  Required.
		/// </summary>
		private MethodInvocationDataGathererConfig outputStreamPointer;

		/// <summary>
		/// The string name of the method that is invoked in instrumentationMethod on the 'outputStreamPointer'. Required.
		/// </summary>
		private string outputStreamMethodName;

		/// <summary>
		/// Execute the `outputStreamMethodName` either on method start or method exit.  Required.
		/// </summary>
		private bool executeOnMethodBegin;

		/// <summary>
		/// Whether or not we should also inject the server side header. Required.
		/// </summary>
		private bool injectHeader;

		/// <summary>
		/// The prefix used by the Backend agent when injecting, i.e. X-TorleLin6df. Required if injectHeader is true.
		/// </summary>
		private string headerPrefix;

		/// <summary>
		/// targetsAllBTs defines if rule should include all BTs
		/// </summary>
		private bool targetsAllBTs;

		/// <summary>
		/// targetBTIDs specify the set of BTs (or better said parent transactions from which the execution path is detected) 
		///             to which we should target this injection strategy
		/// </summary>
		private long[] targetBTIDs;

		/// <summary>
		/// Only meaningful when injectHeader is true; nothing here enforces that pairing.
		/// </summary>
		public virtual string getHeaderPrefix()
		{
			return headerPrefix;
		}

		public virtual void setHeaderPrefix(string headerPrefix)
		{
			this.headerPrefix = headerPrefix;
		}

		public virtual bool isEnabled()
		{
			return enabled;
		}

		public virtual void setEnabled(bool enabled)
		{
			this.enabled = enabled;
		}

		public virtual string getName()
		{
			return name;
		}

		public virtual void setName(string name)
		{
			this.name = name;
		}

		public virtual bool isExecuteOnMethodBegin()
		{
			return executeOnMethodBegin;
		}

		public virtual void setExecuteOnMethodBegin(bool executeOnMethodBegin)
		{
			this.executeOnMethodBegin = executeOnMethodBegin;
		}

		public virtual bool isInjectHeader()
		{
			return injectHeader;
		}

		public virtual void setInjectHeader(bool injectHeader)
		{
			this.injectHeader = injectHeader;
		}

		public virtual POJOMethodDefinition getInstrumentationMethod()
		{
			return instrumentationMethod;
		}

		public virtual void setInstrumentationMethod(POJOMethodDefinition instrumentationMethod)
		{
			this.instrumentationMethod = instrumentationMethod;
		}

		public virtual MethodInvocationDataGathererConfig getOutputStreamPointer()
		{
			return outputStreamPointer;
		}

		public virtual void setOutputStreamPointer(MethodInvocationDataGathererConfig outputStreamPointer)
		{
			this.outputStreamPointer = outputStreamPointer;
		}

		public virtual string getOutputStreamMethodName()
		{
			return outputStreamMethodName;
		}

		public virtual void setOutputStreamMethodName(string outputStreamMethodName)
		{
			this.outputStreamMethodName = outputStreamMethodName;
		}

		/// <summary>
		/// When true the rule covers every BT; targetBTIDs is still stored and printed but not
		/// cleared.
		/// </summary>
		public virtual bool isTargetsAllBTs()
		{
			return targetsAllBTs;
		}

		public virtual void setTargetsAllBTs(bool targetsAllBTs)
		{
			this.targetsAllBTs = targetsAllBTs;
		}

		public virtual long[] getTargetBTIDs()
		{
			return targetBTIDs;
		}

		/// <summary>
		/// Kept by reference; a null or empty array is stored as given.
		/// </summary>
		public virtual void setTargetBTIDs(long[] targetBTIDs)
		{
			this.targetBTIDs = targetBTIDs;
		}


		/// <summary>
		/// Text strings are wrapped in single quotes and the id array is printed through
		/// ArrayUtilsHelper; null strings appear as empty quotes.
		/// </summary>
		public override string ToString()
		{
			return "EUMInjectionRule{" + "enabled=" + enabled + ", name='" + name + '\'' + ", instrumentationMethod=" + instrumentationMethod + ", outputStreamPointer=" + outputStreamPointer + ", outputStreamMethodName='" + outputStreamMethodName + '\'' + ", executeOnMethodBegin=" + executeOnMethodBegin + ", injectHeader=" + injectHeader + ", headerPrefix='" + headerPrefix + '\'' + ", targetsAllBTs=" + targetsAllBTs + ", targetBTIDs=" + ArrayUtilsHelper.arrayOfCustomObjectsToString(targetBTIDs) + '}';
		}
	}
}
