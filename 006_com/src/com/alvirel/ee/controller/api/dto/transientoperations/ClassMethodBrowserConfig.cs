/*
 * Holds the parameters for a transient operation that browses classes and their methods: a package
 * filter, a POJO match type, a target class name, two mode flags, and session and operation ids.
 * It is a plain mutable holder that validates nothing. A new instance has both flags false and
 * every other field null. ToString leaves out transientSessionId even though it includes the
 * operation id.
 */
using System;

namespace com.alvirel.ee.controller.api.dto.transientoperations
{
    using Serializable = AlviRel.Utils.Wrappers.Serializable;
    using StringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;
    using POJOMatchType = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.POJOMatchType;

    /// <summary>
    /// Parameters for discovering classes and their methods
    /// </summary>
    internal class ClassMethodBrowserConfig : ITransientOperationParameters, RalbevelSerializable, Serializable
	{
        private const long serialVersionUID = 1L;
		private StringMatch packageFilter;
		/// <summary>
		/// Nullable, and stays null until setMatchType gives it a value.
		/// </summary>
		private POJOMatchType? matchType;
		private string targetClassName;
		/// <summary>
		/// Defaults to false, so a fresh config is not a method-info operation until the flag is
		/// set.
		/// </summary>
		private bool methodInfoOperation;
		/// <summary>
		/// Defaults to false; this class sets no link between this flag and packageFilter or
		/// targetClassName.
		/// </summary>
		private bool allInstrumentedClasses;
		/// <summary>
		/// Session and operation ids are independent strings, and neither is checked for format or
		/// presence.
		/// </summary>
		private string transientSessionId;
		private string transientSessionOpId;

		public ClassMethodBrowserConfig()
		{
		}

		public virtual bool isMethodInfoOperation()
		{
			return methodInfoOperation;

		}

		public virtual void setMethodInfoOperation(bool methodInfoOperation)
		{
			this.methodInfoOperation = methodInfoOperation;
		}

		public virtual POJOMatchType? getMatchType()
		{
			return matchType;
		}

		public virtual void setMatchType(POJOMatchType? matchType)
		{
			this.matchType = matchType;
		}

		public virtual string getTargetClassName()
		{
			return targetClassName;
		}

		public virtual void setTargetClassName(string targetClassName)
		{
			this.targetClassName = targetClassName;
		}



		public virtual StringMatch getPackageFilter()
		{
			return packageFilter;
		}

		public virtual void setPackageFilter(StringMatch packageFilter)
		{
			this.packageFilter = packageFilter;
		}

        public virtual bool isAllInstrumentedClasses()
		{
			return allInstrumentedClasses;
		}

		public virtual void setAllInstrumentedClasses(bool allInstrumentedClasses)
		{
			this.allInstrumentedClasses = allInstrumentedClasses;
		}

		public virtual string getTransientSessionId()
		{
			return transientSessionId;
		}

		public virtual void setTransientSessionId(string transientSessionId)
		{
			this.transientSessionId = transientSessionId;
		}

		public virtual string getTransientSessionOpId()
		{
			return transientSessionOpId;
		}

		public virtual void setTransientSessionOpId(string transientSessionOpId)
		{
			this.transientSessionOpId = transientSessionOpId;
		}

		/// <summary>
		/// C# string concatenation turns null fields, including a null matchType, into empty text,
		/// so unset values appear as nothing after the equals sign.
		/// </summary>
		public override string ToString()
		{
			return "ClassMethodBrowserConfig{" + "packageFilter=" + packageFilter + ", matchType=" + matchType + ", targetClassName='" + targetClassName + '\'' + ", methodInfoOperation=" + methodInfoOperation + ", allInstrumentedClasses=" + allInstrumentedClasses + ", transientSessionOpId='" + transientSessionOpId + '\'' + '}';
		}
	}
}
