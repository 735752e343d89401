/*
 * Describes a custom logger: a method definition, the positions of its exception and message
 * parameters, a name and a disable flag. The class only stores these values, and ToString prints
 * all five.
 */
namespace com.alvirel.ee.controller.api.dto
{
	using System.Text;
	using POJOMethodDefinition = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.POJOMethodDefinition;
	using Serializable = AlviRel.Utils.Wrappers.Serializable;

	public class CustomLoggerDefinition : APersistentObject, RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;

		private POJOMethodDefinition definition;
		/// <summary>
		/// Stored as a plain int. This class does no range check on it, and neither does the
		/// message index below.
		/// </summary>
		private int methodParamExceptionIndex;
		private string name;
		private bool disable;
		private int methodParamMessageIndex;


		public CustomLoggerDefinition() 
		{
		}

		public virtual POJOMethodDefinition getDefinition()
		{
			return this.definition;
		}

		public virtual void setDefinition(POJOMethodDefinition definition)
		{
			this.definition = definition;
		}

		public virtual int getMethodParamExceptionIndex()
		{
			return this.methodParamExceptionIndex;
		}

		public virtual void setMethodParamExceptionIndex(int methodParamExceptionIndex)
		{
			this.methodParamExceptionIndex = methodParamExceptionIndex;
		}

		public virtual string getName()
		{
			return this.name;
		}

		public virtual void setName(string name)
		{
			this.name = name;
		}

		public virtual bool isDisable()
		{
			return this.disable;
		}

		public virtual void setDisable(bool disable)
		{
			this.disable = disable;
		}

		public virtual int getMethodParamMessageIndex()
		{
			return methodParamMessageIndex;
		}

		public virtual void setMethodParamMessageIndex(int methodParamMessageIndex)
		{
			this.methodParamMessageIndex = methodParamMessageIndex;
		}

		/// <summary>
		/// Prints the fields in declaration order, for example
		/// CustomLoggerDefinition{definition=..., methodParamExceptionIndex=1, name=log,
		/// disable=False, methodParamMessageIndex=0}. A null definition or name appends nothing
		/// after the '='.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("CustomLoggerDefinition");
			sb.Append("{definition=").Append(definition);
			sb.Append(", methodParamExceptionIndex=").Append(methodParamExceptionIndex);
			sb.Append(", name=").Append(name);
			sb.Append(", disable=").Append(disable);
			sb.Append(", methodParamMessageIndex=").Append(methodParamMessageIndex);
			sb.Append('}');
			return sb.ToString();
		}
	}

}
