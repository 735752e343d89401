using System;
using com.alvirel.ee.controller.api.constants;
using Serializable = AlviRel.Utils.Wrappers.Serializable;

namespace com.alvirel.ee.controller.api.dto {
	/// <summary>
	/// AgentOperation to be tracked or an AgentOperation which is in progress on an AppAgent.
	/// For example: A Memory Leak operation that hasn't been ended
	/// </summary>
	public class AppAgentOperation : APersistentObject, RalbevelSerializable, Serializable {

		/// <summary>
		/// Serialization version marker; change it only when the serialized field layout of this
		/// class changes incompatibly.
		/// </summary>
		private const long serialVersionUID = 1L;

		private string operationName;
		private EntityDefinition affectedEntity;
		private long applicationComponentNodeId;
		private NameValuePair[] properties;
		/// <summary>
		/// Starts as an empty nullable, so an operation with no status set compares equal to
		/// another with no status set.
		/// </summary>
		private AppAgentOperationStatus? status = new AppAgentOperationStatus?();
		private long startTime;
		private string description;
		private string actionGUID;
		/// <summary>
		/// Kept only for older callers; it takes no part in Equals or GetHashCode, so two
		/// operations differing only here are equal.
		/// </summary>
		[Obsolete]
		private string violationGUID;

		/// <summary>
		/// Set only when an event started this operation, directly or through a trigger action;
		/// null otherwise.
		/// </summary>
		private string eventGUID;
		private string rsdGUID;

		private NameValuePair[] environment;
		private NameValuePair[] systemProperties;
		private NameValuePair[] startupOptions;

		/// <summary>
		/// Compared element by element in Equals, like the other name/value arrays.
		/// </summary>
		private NameValuePair[] metaInfo;

		/// <summary>
		/// The unique GUID of an event which triggered this operation, if any.
		/// This field will exist only if this operation was started in response to an event, either
		///  directly by addition of an AppAgentOperation to the event, or indirectly by trigger
		/// action for an event.
		/// </summary>
		/// <returns> - GUID of the event which triggered an operation on the app agent or null
		/// if this operation was not started in response to an event.
		/// </returns>
		public virtual string getEventGUID() {
			return eventGUID;
		}

		public virtual void setEventGUID(string eventGUID) {
			this.eventGUID = eventGUID;
		}

		/// <summary>
		/// Returns ruleSummaryDetailsGUID(RSD GUID). The unique GUID of the rule summary
		/// detail. (health rule violation answers "why agent need to be changed").
		/// This field will exist only if this operation was started in response to the rule summary detail.
		/// </summary>
		/// <returns> - GUID of the rule summary detail which triggered an operation on the app agent or
		/// null if this operation was not started in response to RSD</returns>
		public virtual string getRsdGUID() {
			return rsdGUID;
		}

		public virtual void setRsdGUID(string rsdGUID) {
			this.rsdGUID = rsdGUID;
		}

		/// <summary>
		/// The unique GUID of an action which triggered this operation, if any.
		/// This field will exist only if this operation was started by an action execution.
		/// This does not include app agent operations triggered directly by events.
		/// </summary>
		/// <returns> - GUID of the action which triggered an operation on the app agent or null
		/// if this operation was not started by an action execution.
		/// </returns>
		public virtual string getActionGUID() {
			return actionGUID;
		}

		public virtual void setActionGUID(string actionGUID) {
			this.actionGUID = actionGUID;
		}

		[Obsolete]
		public virtual string getViolationGUID() {
			return violationGUID;
		}

		[Obsolete]
		public virtual void setViolationGUID(string violationGUID) {
			this.violationGUID = violationGUID;
		}

		/// <summary>
		/// Returns the time when this AppAgentOperation was initiated on the controller.
		/// This time will be the time stamp relative to the controllers clock. 
		/// </summary>
		public virtual long getStartTime() {
			return startTime;
		}

		public virtual void setStartTime(long startTime) {
			this.startTime = startTime;
		}

		/// <summary>
		/// The name of the AppAgentOperation which corresponds to a well defined operation
		/// </summary>
		public virtual string getOperationName() {
			return operationName;
		}

		public virtual void setOperationName(string operationName) {
			this.operationName = operationName;
		}

		public virtual EntityDefinition getAffectedEntity() {
			return affectedEntity;
		}

		public virtual void setAffectedEntity(EntityDefinition affectedEntity) {
			this.affectedEntity = affectedEntity;
		}

		public virtual long getApplicationComponentNodeId() {
			return applicationComponentNodeId;
		}

		public virtual void setApplicationComponentNodeId(long applicationComponentNodeId) {
			this.applicationComponentNodeId = applicationComponentNodeId;
		}

		public virtual NameValuePair[] getProperties() {
			return properties;
		}

		public virtual void setProperties(NameValuePair[] properties) {
			this.properties = properties;
		}

		public virtual AppAgentOperationStatus? getStatus() {
			return status;
		}

		public virtual void setStatus(AppAgentOperationStatus? status) {
			this.status = status;
		}

		public virtual string getDescription() {
			return description;
		}

		public virtual void setDescription(string description) {
			this.description = description;
		}

		public virtual NameValuePair[] getEnvironment() {
			return environment;
		}

		public virtual void setEnvironment(NameValuePair[] environment) {
			this.environment = environment;
		}

		public virtual NameValuePair[] getSystemProperties() {
			return systemProperties;
		}

		public virtual void setSystemProperties(NameValuePair[] systemProperties) {
			this.systemProperties = systemProperties;
		}

		public virtual NameValuePair[] getStartupOptions() {
			return startupOptions;
		}

		public virtual void setStartupOptions(NameValuePair[] startupOptions) {
			this.startupOptions = startupOptions;
		}

		public virtual NameValuePair[] getMetaInfo() {
			return metaInfo;
		}

		public virtual void setMetaInfo(NameValuePair[] metaInfo) {
			this.metaInfo = metaInfo;
		}

		/// <summary>
		/// Equality covers the base object, every scalar field and each array by content;
		/// violationGUID is left out on purpose to match GetHashCode.
		/// </summary>
		public override bool Equals(object obj) {
			if (this == obj) {
				return true;
			}
			// Exact type match is required, so a subclass instance never equals a base instance
			// even with the same fields.
			if (obj == null || GetType() != obj.GetType()) {
				return false;
			}

			AppAgentOperation that = (AppAgentOperation) obj;

			// The base comparison runs after the type check, so the cast above is already known to
			// be valid.
			if (!base.Equals(obj)) {
				return false;
			}
			if (!object.Equals(operationName, that.operationName)) {
				return false;
			}
			if (!object.Equals(affectedEntity, that.affectedEntity)) {
				return false;
			}

			if (applicationComponentNodeId != that.applicationComponentNodeId) {
				return false;
			}

			// Lifted nullable comparison: two nulls are equal, a null and a value are not.
			if (status != that.status) {
				return false;
			}

			if (startTime != that.startTime) {
				return false;
			}

			if (!object.Equals(description, that.description)) {
				return false;
			}

			if (!object.Equals(actionGUID, that.actionGUID)) {
				return false;
			}

			if (!object.Equals(eventGUID, that.eventGUID)) {
				return false;
			}

			if (!object.Equals(rsdGUID, that.rsdGUID)) {
				return false;
			}

			// Arrays are compared by content rather than by reference, so two separately built but
			// identical arrays count as equal.
			if (!Objects.deepEquals(environment, that.environment)) {
				return false;
			}

			if (!Objects.deepEquals(systemProperties, that.systemProperties)) {
				return false;
			}

			if (!Objects.deepEquals(startupOptions, that.startupOptions)) {
				return false;
			}

			if (!Objects.deepEquals(metaInfo, that.metaInfo)) {
				return false;
			}

			if (!Objects.deepEquals(properties, that.properties)) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Must use the same fields as Equals; adding a field to one without the other breaks
		/// hashed collections.
		/// </summary>
		public override int GetHashCode() {
			int result = base.GetHashCode();
			result = 31 * result + Objects.GetHashCode(operationName);
			result = 31 * result + Objects.GetHashCode(affectedEntity);
			// The cast keeps only the low 32 bits, so ids differing only above bit 31 hash alike;
			// this is allowed, since Equals still separates them.
			result = 31 * result + (int) applicationComponentNodeId;
			result = 31 * result + Objects.GetHashCode(status);
			// Same truncation as the node id: for example, start times 1 and 4294967297 give the
			// same contribution.
			result = 31 * result + (int) startTime;
			result = 31 * result + Objects.GetHashCode(description);
			result = 31 * result + Objects.GetHashCode(actionGUID);
			result = 31 * result + Objects.GetHashCode(eventGUID);
			result = 31 * result + Objects.GetHashCode(rsdGUID);
			// Content-based array hash, matching the deepEquals comparison of the same array.
			result = 31 * result + Arrays.GetHashCode(environment);
			result = 31 * result + Arrays.GetHashCode(systemProperties);
			result = 31 * result + Arrays.GetHashCode(startupOptions);
			result = 31 * result + Arrays.GetHashCode(metaInfo);
			result = 31 * result + Arrays.GetHashCode(properties);
			return result;
		}
	}
} // namespace com.alvirel.ee.controller.api.dto
