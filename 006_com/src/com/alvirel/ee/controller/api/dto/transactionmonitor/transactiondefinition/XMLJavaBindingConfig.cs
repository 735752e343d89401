/*
 * Holds a binding class name and an ordered array of getter names as a serializable settings
 * object, with getters, setters and a readable string form.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{

	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using Serializable = AlviRel.Utils.Wrappers.Serializable;

	public class XMLJavaBindingConfig : com.alvirel.ee.util.collections.RalbevelSerializable, Serializable
	{

		private const long serialVersionUID = 1L;

		private string bindingClassName;

        private string[] chainedGetter;

        public XMLJavaBindingConfig()
        {
        }

		/// <summary>
		/// Both values are stored as given; the array is not copied, so a caller who later changes
		/// it also changes this config.
		/// </summary>
		public XMLJavaBindingConfig(string bindingClassName, string[] chainedGetter)
		{
			this.bindingClassName = bindingClassName;
			this.chainedGetter = chainedGetter;
		}

		public virtual string getBindingClassName()
		{
			return bindingClassName;
		}

		public virtual void setBindingClassName(string bindingClassName)
		{
			this.bindingClassName = bindingClassName;
		}

		public virtual string[] getChainedGetter()
		{
			return chainedGetter;
		}

		public virtual void setChainedGetter(string[] chainedGetter)
		{
			this.chainedGetter = chainedGetter;
		}

		/// <summary>
		/// to string </summary>
		public override string ToString()
		{
			// The class name goes between the first brackets and CollectionHelper's rendering of
			// the getter array between the second; a null class name prints as empty brackets.
			return "XML Java Binding Config Class Name[" + bindingClassName + "] Chained Getter [" + CollectionHelper.arrayToString<string>(chainedGetter) + "]";
		}

	}

}
