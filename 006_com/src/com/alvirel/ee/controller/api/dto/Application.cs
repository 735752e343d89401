using System;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.controller.api.dto {

	/// <summary>
	/// Contains basic configuration and security information for an application.
	/// </summary>
    /// <seealso cref= APersistentObject </seealso>
	/// <seealso cref= ADTO </seealso>
	/// <seealso cref= RalbevelSerializable </seealso>
	internal class Application : AScopedConfigObject, BaseApplication {

		/// <summary>
		/// Serialization version marker for this type.
		/// </summary>
		private const long serialVersionUID = 1L;

		private string description;
		private bool template;

		private bool active;
		private bool running;
		/// <summary>
		/// A DateTime value type cannot be null, so "not running" shows as the default DateTime
		/// value rather than null.
		/// </summary>
		private DateTime runningSince;

		/// <summary>
		/// Kept only for older callers and not used by anything else in this class.
		/// </summary>
		[Obsolete]
		private long deployWorkflowId;
		[Obsolete]
		private long undeployWorkflowId;
		private ApplicationVisualization visualization;
		private NameValuePair[] environmentProperties;

		/// <summary>
		/// Declared as System.String; it holds the same type as the string fields.
		/// </summary>
		private String eumAppName;

		private string accountGuid;
		private ApplicationTypeInfo applicationTypeInfo;

		[Obsolete]
		public virtual long getDeployWorkflowId() {
			return deployWorkflowId;
		}

		[Obsolete]
		public virtual void setDeployWorkflowId(long deployWorkflowId) {
			this.deployWorkflowId = deployWorkflowId;
		}

		[Obsolete]
		public virtual long getUndeployWorkflowId() {
			return undeployWorkflowId;
		}

		[Obsolete]
		public virtual void setUndeployWorkflowId(long undeployWorkflowId) {
			this.undeployWorkflowId = undeployWorkflowId;
		}

		public virtual string getDescription() {
			return description;
		}

		public virtual void setDescription(string description) {
			this.description = description;
		}

		public virtual bool isTemplate() {
			return template;
		}

		public virtual void setTemplate(bool template) {
			this.template = template;
		}

		/// <summary>
		/// Indicates if the entity is active or not. For example an active agent is one that has not been deleted via the UI
		///  or an API call
		/// Other applications may have an inactive
		/// </summary>
		public virtual bool isActive() {
			return active;
		}

		public virtual void setActive(bool active) {
			this.active = active;
		}

		/// <summary>
		/// Indicates if at least one of the Application Components of this applications is running.
		///     is changed by the server side whenever it gets a message from any agent running in this app
		///     or generates an event for that app
		/// </summary>
		public virtual bool isRunning() {
			return running;
		}

		public virtual void setRunning(bool running) {
			this.running = running;
		}

		/// <summary>
		/// If it is null or the application isn't running, than the runningSince is null. If
		/// the application is running that is the time at which the first application component for this app was discovered
		/// or when the controller first started, whichever is later
		/// </summary>
		public virtual DateTime getRunningSince() {
			return runningSince;
		}

		public virtual void setRunningSince(DateTime runningSince) {
			this.runningSince = runningSince;
		}

		public virtual void setVisualization(ApplicationVisualization visualization) {
			this.visualization = visualization;
		}

		public virtual ApplicationVisualization getVisualization() {
			return visualization;
		}

		public virtual NameValuePair[] getEnvironmentProperties() {
			return environmentProperties;
		}

		public virtual void setEnvironmentProperties(NameValuePair[] environmentProperties) {
			this.environmentProperties = environmentProperties;
		}

		public virtual string getEumAppName() {
			return eumAppName;
		}

		public virtual void setEumAppName(string eumAppName) {
			this.eumAppName = eumAppName;
		}

		public virtual string getAccountGuid() {
		    return accountGuid;
		}

		public virtual void setAccountGuid(string accountGuid) {
		    this.accountGuid = accountGuid;
		}

		public virtual ApplicationTypeInfo getApplicationTypeInfo() {
			return applicationTypeInfo;
		}

		public virtual void setApplicationTypeInfo(ApplicationTypeInfo applicationTypeInfo) {
			this.applicationTypeInfo = applicationTypeInfo;
		}

		/// <summary>
		/// The flow identifier is built from the application entity type and this object's id, so
		/// it is meaningful only after an id has been assigned.
		/// </summary>
		public override TransactionFlowItemIdentifier constructTransactionFlowItemIdentifier() {
			return new TransactionFlowItemIdentifier(new EntityDefinition(EntityType.APPLICATION, getId()));
		}
		
		/// <summary>
		/// The runningSince value is printed even when the application is not running, where it
		/// holds the default date.
		/// </summary>
		public override string ToString() {
			return "Application ( " + base.ToString() + "    description = " + description + "    template = " + template.ToString() + "    running = " + running.ToString() + "    runningSince = " + runningSince.ToString() + "     )";
		}

	}
} // namespace com.alvirel.ee.controller.api.dto
