/*
 * Holds one XPath expression string and a flag telling whether it is optional, as a serializable
 * settings object; WebServiceMatchRule keeps an array of these.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{

	using Serializable = AlviRel.Utils.Wrappers.Serializable;

	public class XPathExpressionConfig : com.alvirel.ee.util.collections.RalbevelSerializable, Serializable
	{

        private const long serialVersionUID = 1L;

        private bool optional;

		private string expression;

        public XPathExpressionConfig()
        {
        }

		/// <summary>
		/// With this constructor, and with the parameterless one, optional keeps its default of
		/// false.
		/// </summary>
		public XPathExpressionConfig(string xPathExpression)
		{
			this.expression = xPathExpression;
		}

		public XPathExpressionConfig(bool optional, string xPathExpression)
		{
			this.optional = optional;
			this.expression = xPathExpression;
		}

		public virtual bool isOptional()
		{
			return optional;
		}

		public virtual void setOptional(bool optional)
		{
			this.optional = optional;
		}

		public virtual string getExpression()
		{
			return expression;
		}

		public virtual void setExpression(string xPathExpression)
		{
			this.expression = xPathExpression;
		}

		/// <summary>
		/// to string </summary>
		public override string ToString()
		{
			// Prints both fields, so a null expression appears as empty brackets.
			return "XPath Expression [" + expression + "] optional [" + optional + "]";
		}

	}

}
