namespace com.alvirel.ee.controller.api.dto
{
	using POJOMethodDefinition = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.POJOMethodDefinition;

	/// <summary>
	/// A rule for EUM Parser
	/// </summary>
	public class EUMParserRule : APersistentObject
	{
		/// <summary>
		/// Method to parse for EUM Values, if [Class and Method] combinations are specified, this would
		/// be class name where getter/setter pair resides, if Servlet Filter is entered, this method would be "DoFilter"
		/// </summary>
		private POJOMethodDefinition methodDefinition;

		/// <summary>
		/// Method Params for WriteMethod
		/// </summary>
		private string writeMethodParams;

		/// <summary>
		/// Method Name to record the EUM Key value, usually "SetAttribute"
		/// </summary>
		private string writeMethodName;

		/// <summary>
		/// The parameter index identifying which parameters to retrieve the value from
		/// </summary>
		private int paramIndexes;

		/// <summary>
		/// Method Name to retrieve the EUM key Value "GetValue" for example
		/// </summary>
		private string invokeMethodName;

		/// <summary>
		/// Class Name to retrieve EUM Key Value, in case of Servlet filter, this will be "InvokeMethodName"
		/// </summary>
		private string invokeClassName;

		/// <summary>
		/// Header prefix to retrieve header values
		/// </summary>
		private string headerPrefix;

		/// <summary>
		/// Rule Name
		/// </summary>
		private string name;

		public virtual string getHeaderPrefix()
		{
			return headerPrefix;
		}

		public virtual void setHeaderPrefix(string headerPrefix)
		{
			this.headerPrefix = headerPrefix;
		}

		public virtual string getWriteMethodParams()
		{
			return writeMethodParams;
		}

		public virtual void setWriteMethodParams(string writeMethodParams)
		{
			this.writeMethodParams = writeMethodParams;
		}

		public virtual string getWriteMethodName()
		{
			return writeMethodName;
		}

		public virtual void setWriteMethodName(string writeMethodName)
		{
			this.writeMethodName = writeMethodName;
		}

		public virtual int getParamIndexes()
		{
			return paramIndexes;
		}

		/// <summary>
		/// A single int, despite the plural name; no range check, so negative values are kept.
		/// </summary>
		public virtual void setParamIndexes(int paramIndexes)
		{
			this.paramIndexes = paramIndexes;
		}

		public virtual string getInvokeMethodName()
		{
			return invokeMethodName;
		}

		public virtual void setInvokeMethodName(string invokeMethodName)
		{
			this.invokeMethodName = invokeMethodName;
		}

		public virtual string getInvokeClassName()
		{
			return invokeClassName;
		}

		public virtual void setInvokeClassName(string invokeClassName)
		{
			this.invokeClassName = invokeClassName;
		}

		public virtual string getName()
		{
			return name;
		}

		public virtual void setName(string name)
		{
			this.name = name;
		}

		public virtual POJOMethodDefinition getMethodDefinition()
		{
			return methodDefinition;
		}

		public virtual void setMethodDefinition(POJOMethodDefinition methodDefinition)
		{
			this.methodDefinition = methodDefinition;
		}


		/// <summary>
		/// Text fields are single-quoted to show empty values; methodDefinition uses its own
		/// ToString.
		/// </summary>
		public override string ToString()
		{
			return "EUMParserRule{" + "methodDefinition=" + methodDefinition + ", writeMethodParams='" + writeMethodParams + '\'' + ", writeMethodName='" + writeMethodName + '\'' + ", paramIndexes=" + paramIndexes + ", invokeMethodName='" + invokeMethodName + '\'' + ", invokeClassName='" + invokeClassName + '\'' + ", headerPrefix='" + headerPrefix + '\'' + ", name='" + name + '\'' + '}';
		}
	}
}
