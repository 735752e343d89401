using System;
using System.Text;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.collections;
using Serializable = AlviRel.Utils.Wrappers.Serializable;
using ObjectInputStream = AlviRel.Utils.Wrappers.ObjectInputStream;
using ObjectOutputStream = AlviRel.Utils.Wrappers.ObjectOutputStream;

namespace com.alvirel.ee.controller.api.dto {
	/// <summary>
	/// Information about diagnostic data of different types
	///  that is available for either the app agent or for this application. Also referred to as application events.
	/// </summary>
	/// <seealso cref= ADTO </seealso>
	/// <seealso cref= RalbevelSerializable </seealso>
	public class ApplicationDiagnosticData : AAppComponentConfigObject, RalbevelSerializable, Serializable {

		/// <summary>
		/// Serialization version marker; this is separate from VERSION, which guards the custom
		/// stream layout.
		/// </summary>
		private const long serialVersionUID = 1L;
		/// <summary>
		/// Stream layout version written ahead of the extra fields; readObject reads those fields
		/// only when it finds exactly this value.
		/// </summary>
		private const string VERSION = "3";

		private string summary;
		private NameValuePair[] metaInfo;

		/// <summary>
		/// Key can be at max 760 characters , this is due to the database column restriction
		/// </summary>
		public const int MAX_KEY_LENGTH = 760;

		public const string HTTP_ERROR_CODE = "HTTP_ERROR_CODE";
		private string key;

		private bool excluded;

		/// <summary>
		/// Application Component ID of the app agent that is
		/// related to the app component agent event
		/// </summary>
		private long applicationComponentNodeId;

		/// <summary>
		/// Indicates if this the data is for app agent or belongs to the app component
		/// </summary>
		private bool applicationComponentDiagnosticData;

		/// <summary>
		/// Timestamp for creation of the event
		/// </summary>
		private DateTime createdOn;

		/// <summary>
		/// Can indicate the type of app agent event, like
		/// Error,HealthConfig, etc. </summary>
		private ApplicationDiagnosticDataType? diagnosticType = new ApplicationDiagnosticDataType?();

		/// <summary>
		/// Configuration entities associated with an event
		/// For for all ERROR type events, this<br>
		/// <ul>
		/// <li>Tier of the app component in the event</li>
		/// <li>The severity of the event
		/// </ul>
		/// <p>
		/// For E2E type, this array will represent all BT IDs involved in the E2E event
		/// For CONFIG_REFERENCE type, the entity definition represents the specific EUM component that the REFERENCE points to
		/// @since 4.1.7.0
		/// </p>
		/// </summary>
		private EntityDefinition[] configEntities;

		/// <summary>
		/// Excluded from default serialization, but writeObject and readObject carry it explicitly
		/// for types other than ERROR.
		/// </summary>
		[NonSerialized]
		private byte[] details;

		private DateTime lastUsedTimestamp;
		private long? lastReferenceUsedTimestamp;
		private long detailsId;
		private EntityDefinition entityDefinition;

		/// <returns> the diagnosticType </returns>
		public virtual ApplicationDiagnosticDataType? getDiagnosticType() {
			return diagnosticType;
		}

		public virtual void setDiagnosticType(ApplicationDiagnosticDataType? diagnosticType) {
			this.diagnosticType = diagnosticType;
		}

		/// <returns> the summary </returns>
		public virtual string getSummary() {
			return summary;
		}

		public virtual void setSummary(string summary) {
			this.summary = summary;
		}

		/// <summary>
		/// If the Diagnostic type is ERROR, then its the URI if ERROR is of HTTP type otherwise it could
		/// be exceptions etc
		/// 
		/// </summary>
		/// <returns> the unique key </returns>
		public virtual string getKey() {
			return key;
		}

		public virtual void setKey(string key) {
			this.key = key;
		}

		/// <summary>
		/// Does the same as setKey; readObject uses this one.
		/// </summary>
		public virtual void setUniqueKey(string key) {
			this.key = key;
		}

		/// <summary>
		/// Meta info associated with an event. The string is a property key
		/// and the array below contains one element with value
		///  as 500, for a HTTP ERROR event, the meta info map will contain HTTP_ERROR_CODE -> 500
		/// </summary>
		/// <returns> the meta info </returns>
		public virtual NameValuePair[] getMetaInfo() {
			return metaInfo;
		}

		/// <summary>
		/// The params form lets callers pass pairs one by one, for example setMetaInfo(pair) for
		/// HTTP_ERROR_CODE set to 500.
		/// </summary>
		public virtual void setMetaInfo(params NameValuePair[] metaInfo) {
			this.metaInfo = metaInfo;
		}

		/// <returns> is app agent event excluded or not. Not used for now
		/// </returns>
		public virtual bool isExcluded() {
			return excluded;
		}

		public virtual void setExcluded(bool excluded) {
			this.excluded = excluded;
		}

		/// <summary>
		/// App component id of the event.
		/// </summary>
		public virtual long getApplicationComponentNodeId() {
			return applicationComponentNodeId;
		}

		public virtual void setApplicationComponentNodeId(long applicationComponentNodeId) {
			this.applicationComponentNodeId = applicationComponentNodeId;
		}

		/// <summary>
		/// If true, then the ApplicationComponentNodeId refers to the app component Data Object is about, and not an app agent
		/// </summary>
		public virtual bool isApplicationComponentDiagnosticData() {
			return applicationComponentDiagnosticData;
		}

		public virtual void setApplicationComponentDiagnosticData(bool applicationComponentDiagnosticData) {
			this.applicationComponentDiagnosticData = applicationComponentDiagnosticData;
		}

		/// <returns> sets the diagnostic data details id. </returns>
		public virtual long getDetailsId() {
			return detailsId;
		}

		public virtual void setDetailsId(long detailsId) {
			this.detailsId = detailsId;
		}

		/// <summary>
		/// Field order must match readObject exactly: name, summary, type, key, and then, only for
		/// types other than ERROR, version, metaInfo, configEntities and details.
		/// </summary>
		private void writeObject(ObjectOutputStream @out) {
			@out.writeObject(getName());
			@out.writeObject(getSummary());
			@out.writeObject(getDiagnosticType());
			@out.writeObject(key);

			// ERROR records stop after the key, so their metaInfo, configEntities and details are
			// never written.
			if (diagnosticType != ApplicationDiagnosticDataType.ERROR) {
				@out.writeObject(VERSION);
				@out.writeObject(metaInfo);
				@out.writeObject(configEntities);
				@out.writeObject(details);
			}
		}

		/// <summary>
		/// Reads back in the same order writeObject used; any other order breaks deserialization.
		/// </summary>
		private void readObject(ObjectInputStream @in) {
			setName((string) @in.readObject());
			setSummary((string) @in.readObject());
			// The cast to the nullable enum also accepts a null type.
			setDiagnosticType((ApplicationDiagnosticDataType?) @in.readObject());
			setUniqueKey((string) @in.readObject());

			string version = null;

			// The test uses the type just read, so it matches the branch taken when writing.
			if (getDiagnosticType() != ApplicationDiagnosticDataType.ERROR) {
				version = (string) @in.readObject();
				setMetaInfo((NameValuePair[])@in.readObject());
			}

			// Only a matching layout version reads the trailing fields; with any other version
			// configEntities and details stay unset.
			if (version != null && version.Equals(VERSION)) {
				configEntities = (EntityDefinition[]) @in.readObject();
				details = (byte[]) @in.readObject();
			}
		}

		/// <returns> the createdOn time </returns>
		public virtual DateTime getCreatedOn() {
			return createdOn;
		}

		public virtual void setCreatedOn(DateTime createdOn) {
			this.createdOn = createdOn;
		}

		public virtual EntityDefinition[] getConfigEntities() {
			return configEntities;
		}

		public virtual void setConfigEntities(params EntityDefinition[] configEntities) {
			this.configEntities = configEntities;
		}

		/// <symmary>
		/// Additional details about the diagnostic data, serialized archive in zip format.
		///  Will be always present in the 4.0.5 controller and conform
		///  to <code>DiagnosticDataDetail</code>
		///  </symmary>
		/// <returns> the custom diagnostic details in in a zip </returns>
		public virtual byte[] getDetails() {
			return details;
		}

		public virtual void setDetails(byte[] details) {
			this.details = details;
		}

		public override string ToString() {
			StringBuilder builder = new StringBuilder();
			builder.Append("ApplicationDiagnosticData");

			builder.Append("{key='").Append(key).Append('\'');
			builder.Append(", name=").Append(getName());
			builder.Append(", diagnosticType=").Append(diagnosticType);
			// An explicit "null" is printed because the helper is not given a null array.
			builder.Append(", configEntities=").Append(configEntities == null ? "null" : CollectionHelper.arrayToString(configEntities));
			builder.Append(", summary='").Append(summary).Append('\'');
			builder.Append('}');

			return builder.ToString();
		}

		public virtual EntityDefinition getEntityDefinition() {
			return entityDefinition;
		}

		public virtual void setEntityDefinition(EntityDefinition entityDefinition) {
			this.entityDefinition = entityDefinition;
		}

		public virtual DateTime getLastUsedTimestamp() {
			return lastUsedTimestamp;
		}

		public virtual void setLastUsedTimestamp(DateTime lastUsedTimestamp) {
			this.lastUsedTimestamp = lastUsedTimestamp;
		}

		public virtual long? getLastReferenceUsedTimestamp() {
			return lastReferenceUsedTimestamp;
		}

		public virtual void setLastReferenceUsedTimestamp(long? lastReferenceUsedTimestamp) {
			this.lastReferenceUsedTimestamp = lastReferenceUsedTimestamp;
		}
	}
} // namespace com.alvirel.ee.controller.api.dto
