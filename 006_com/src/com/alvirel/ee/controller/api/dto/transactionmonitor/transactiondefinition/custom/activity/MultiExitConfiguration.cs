/*
 * Holds the settings for one multi-exit data gatherer: the method to instrument, a gatherer config
 * for deriving display names, a fixed display name and prefix, a gatherer type string and a
 * do-not-resolve flag. Every field has a plain getter and setter. Nothing here validates the
 * fields or links them to one another, so callers decide which combinations make sense.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity
{
	/// <summary>
	/// Enterprise configuration of custom method invocation data gatherer for Multi-Exit BTs.
	/// </summary>
	internal class MultiExitConfiguration
	{

		private const long serialVersionUID = 1L;

		/// <summary>
		/// The method to instrument; it stays null until setInstrumentationConfig is called.
		/// </summary>
		private POJOMethodDefinition instrumentationConfig;

		/// <summary>
		/// Gatherer settings for deriving a display name; nothing in this class ties them to the
		/// fixed displayName string.
		/// </summary>
		private MethodInvocationDataGathererConfig displayNameConfig;

		/// <summary>
		/// The flag defaults to false until setDoNotResolve(true) is called.
		/// </summary>
		private bool doNotResolve;

		private string displayName;

		private string displayNamePrefix;

		/// <summary>
		/// A free-form string; its value is not checked here.
		/// </summary>
		private string gathererType;

		public virtual string getGathererType()
		{
			return this.gathererType;
		}

		public virtual void setGathererType(string gathererType)
		{
			this.gathererType = gathererType;
		}

		public virtual string getDisplayName()
		{
			return this.displayName;
		}

		public virtual void setDisplayName(string displayName)
		{
			this.displayName = displayName;
		}

		public virtual string getDisplayNamePrefix()
		{
			return this.displayNamePrefix;
		}

		public virtual void setDisplayNamePrefix(string displayNamePrefix)
		{
			this.displayNamePrefix = displayNamePrefix;
		}

		public virtual POJOMethodDefinition getInstrumentationConfig()
		{
			return this.instrumentationConfig;
		}

		public virtual void setInstrumentationConfig(POJOMethodDefinition instrumentationConfig)
		{
			this.instrumentationConfig = instrumentationConfig;
		}

		public virtual MethodInvocationDataGathererConfig getDisplayNameConfig()
		{
			return this.displayNameConfig;
		}

		public virtual void setDisplayNameConfig(MethodInvocationDataGathererConfig displayNameConfig)
		{
			this.displayNameConfig = displayNameConfig;
		}

		public virtual bool isDoNotResolve()
		{
			return this.doNotResolve;
		}

		public virtual void setDoNotResolve(bool doNotResolve)
		{
			this.doNotResolve = doNotResolve;
		}
	}
}
