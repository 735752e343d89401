/*
 * Defines a protobuf-net message for one request segment, with identifiers, timings, flags, text
 * fields, a nested snapshot and many repeated collections, each bound to a fixed field number from
 * 2 to 56. Each optional scalar or string is kept in a nullable backing field. Its public getter
 * returns the type's default when the field is unset, and a matching Specified property reports
 * whether a value is actually held. protobuf-net uses the Specified and ShouldSerialize members to
 * skip unset fields when writing. Repeated fields are read-only lists created with the object and
 * filled in place. Fields that no member matches are kept in the IExtensible extension object, so
 * they survive a read-then-write round trip.
 */
namespace com.ralbevel.ee.dto.pb
{
	  using System;
	  using global::System.Collections;
	  using global::System.Collections.Generic;
	  using global::System.IO;
	  using global::System.Threading;
	  using global::ProtoBuf;

	  /// <summary>
	  /// Serializable also permits runtime serialization. The Name in ProtoContract is the message
	  /// name protobuf-net reports, for example in a generated schema. The binary encoding depends
	  /// only on the field numbers in the ProtoMember attributes, so renumbering a member or
	  /// reusing a number makes data already written decode into the wrong field.
	  /// </summary>
	  [global::System.Serializable, ProtoContract(Name="RequestSegmentData")]
	  internal class RequestSegmentData : IExtensible
	  {
			/// <summary>
			/// Null here means never set or absent from the input. The getter below maps null to 0,
			/// so only idSpecified can tell an absent id from an explicit 0.
			/// </summary>
			private long? _id;
			/// <summary>
			/// With TwosComplement the long is written as a plain varint. Small non-negative values
			/// take one or two bytes, while any negative value always takes the full ten bytes.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public long id
			{
				  get { return this._id ?? default(long); }
				  // Any assignment marks the field as present, so writing 0 here still causes a 0
				  // to be serialized.
				  set { this._id = value; }
			}
			/// <summary>
			/// Browsable(false) hides the flag from property grids, and XmlIgnore keeps
			/// XmlSerializer from writing it as an element. The flag only reports presence and has
			/// no setter, so callers cannot clear id through it.
			/// </summary>
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool idSpecified
			{
				  get { return this._id != null; }
			}
			/// <summary>
			/// Repeated field 3 has no Specified flag. The list is readonly and created with the
			/// object, so it is never null and deserialized items are added to this same instance.
			/// Callers add, remove or clear entries instead of replacing the list, and an empty
			/// list writes nothing.
			/// </summary>
			private readonly List<UserComment> _userComments = new List<UserComment>();
			[ProtoMember(3, Name="userComments", DataFormat=global::ProtoBuf.DataFormat.Default)]
			public List<UserComment> userComments
			{
				  get { return this._userComments; }
			}

			/// <summary>
			/// Unset reads as false, so archivedSpecified is the only way to tell an explicit false
			/// from an absent field.
			/// </summary>
			private bool? _archived;
			[ProtoMember(4, IsRequired = false, Name="archived", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public bool archived
			{
				  get { return this._archived ?? default(bool); }
				  set { this._archived = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool archivedSpecified
			{
				  get { return this._archived != null; }
			}
			/// <summary>
			/// Strings use null as the unset marker. The getter turns null into an empty string, an
			/// empty string assigned through the setter counts as present, and assigning null
			/// clears presence again.
			/// </summary>
			private string _requestGUID;
			[ProtoMember(5, IsRequired = false, Name="requestGUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string requestGUID
			{
				  get { return this._requestGUID ?? ""; }
				  set { this._requestGUID = value; }
			}
			[global::System.Xml.Serialization.XmlIgnore]
			[global::System.ComponentModel.Browsable(false)]
			public bool requestGUIDSpecified
			{
				  get { return this._requestGUID != null; }
			}
			/// <summary>
			/// Private, so it is reachable only by reflection. System.ComponentModel property
			/// descriptors look up Reset and ShouldSerialize methods by member name, including
			/// non-public ones, and call them to restore the unset state.
			/// </summary>
			private void ResetrequestGUID() {
				  this._requestGUID = null;
			}
			/// <summary>
			/// Same nullable-long pattern as id. An explicit 0 is written, while an absent field
			/// reads back as 0 with the Specified flag false.
			/// </summary>
			private long? _businessTransactionId;
			[ProtoMember(6, IsRequired = false, Name="businessTransactionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public long businessTransactionId
			{
				  get { return this._businessTransactionId ?? default(long); }
				  set { this._businessTransactionId = value; }
			}
			[global::System.Xml.Serialization.XmlIgnore]
			[global::System.ComponentModel.Browsable(false)]
			public bool businessTransactionIdSpecified
			{
				  get { return this._businessTransactionId != null; }
			}
			private long? _applicationId;
			/// <summary>
			/// The wire name is applicationId while the C# property is applicationID. Only field
			/// number 7 matters to the binary encoding, and the Specified companion follows the C#
			/// spelling.
			/// </summary>
			[ProtoMember(7, IsRequired = false, Name="applicationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public long applicationID
			{
				  get { return this._applicationId ?? default(long); }
				  set { this._applicationId = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool applicationIDSpecified
			{
				  get { return this._applicationId != null; }
			}
			private long? _applicationComponentId;
			[ProtoMember(8, IsRequired = false, Name="applicationComponentId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public long applicationComponentId
			{
				  get { return this._applicationComponentId ?? default(long); }
				  set { this._applicationComponentId = value; }
			}
			[global::System.Xml.Serialization.XmlIgnore]
			[global::System.ComponentModel.Browsable(false)]
			public bool applicationComponentIdSpecified
			{
				  get { return this._applicationComponentId != null; }
			}
			/// <summary>
			/// Unlike the neighbouring id fields, this one also has a private Reset method, so
			/// component-model tools can clear it.
			/// </summary>
			private long? _applicationComponentNodeId;
			[ProtoMember(9, IsRequired = false, Name="applicationComponentNodeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public long applicationComponentNodeId
			{
				  get { return this._applicationComponentNodeId ?? default(long); }
				  set { this._applicationComponentNodeId = value; }
			}
			[global::System.Xml.Serialization.XmlIgnore]
			[global::System.ComponentModel.Browsable(false)]
			public bool applicationComponentNodeIdSpecified
			{
				  get { return this._applicationComponentNodeId != null; }
			}
			/// <summary>
			/// Setting the backing field to null makes applicationComponentNodeIdSpecified false,
			/// so the field is skipped on the next write.
			/// </summary>
			private void ResetapplicationComponentNodeId() {
				  this._applicationComponentNodeId = null;
			}
			/// <summary>
			/// async is only a contextual keyword in C#, so it is valid as a field and property
			/// name here. It behaves like the other nullable bools.
			/// </summary>
			private bool? _async;
			[ProtoMember(10, IsRequired = false, Name="async", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public bool async
			{
				  get { return this._async ?? default(bool); }
				  set { this._async = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool asyncSpecified
			{
				  get { return this._async != null; }
			}
			/// <summary>
			/// Clears presence; the property then reads false again.
			/// </summary>
			private void Resetasync() {
				  this._async = null;
			}
			/// <summary>
			/// Same null-as-unset string pattern as requestGUID. threadIDSpecified stays true for
			/// an empty string that was explicitly assigned.
			/// </summary>
			private string _threadID;
			[ProtoMember(11, IsRequired = false, Name="threadID", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string threadID
			{
				  get { return this._threadID ?? ""; }
				  set { this._threadID = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool threadIDSpecified
			{
				  get { return this._threadID != null; }
			}
			private string _threadName;
			[ProtoMember(12, IsRequired = false, Name="threadName", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string threadName
			{
				  get { return this._threadName ?? ""; }
				  set { this._threadName = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool threadNameSpecified
			{
				  get { return this._threadName != null; }
			}
			/// <summary>
			/// Stored as a raw long with no conversion in this class. Whatever scale the producer
			/// uses is carried through unchanged, and unset reads as 0.
			/// </summary>
			private long? _localStartTime;
			[ProtoMember(13, IsRequired = false, Name="localStartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public long localStartTime
			{
				  get { return this._localStartTime ?? default(long); }
				  set { this._localStartTime = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool localStartTimeSpecified
			{
				  get { return this._localStartTime != null; }
			}
			private long? _serverStartTime;
			[ProtoMember(14, IsRequired = false, Name="serverStartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public long serverStartTime
			{
				  get { return this._serverStartTime ?? default(long); }
				  set { this._serverStartTime = value; }
			}
			[global::System.Xml.Serialization.XmlIgnore]
			[global::System.ComponentModel.Browsable(false)]
			public bool serverStartTimeSpecified
			{
				  get { return this._serverStartTime != null; }
			}
			/// <summary>
			/// A false read from the getter may mean either an explicit false or no value at all;
			/// check firstInChainSpecified to tell them apart.
			/// </summary>
			private bool? _firstInChain;
			[ProtoMember(15, IsRequired = false, Name="firstInChain", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public bool firstInChain
			{
				  get { return this._firstInChain ?? default(bool); }
				  set { this._firstInChain = value; }
			}
			[global::System.Xml.Serialization.XmlIgnore]
			[global::System.ComponentModel.Browsable(false)]
			public bool firstInChainSpecified
			{
				  get { return this._firstInChain != null; }
			}
			/// <summary>
			/// Carried as one opaque string; this class neither parses nor validates its contents.
			/// </summary>
			private string _callChain;
			[ProtoMember(16, IsRequired = false, Name="callChain", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string callChain
			{
				  get { return this._callChain ?? ""; }
				  set { this._callChain = value; }
			}
			[global::System.Xml.Serialization.XmlIgnore]
			[global::System.ComponentModel.Browsable(false)]
			public bool callChainSpecified
			{
				  get { return this._callChain != null; }
			}
			/// <summary>
			/// For an int field, TwosComplement sign-extends negative values to 64 bits, so a
			/// negative localID also takes ten bytes on the wire.
			/// </summary>
			private int? _localID;
			[ProtoMember(17, IsRequired = false, Name="localID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public int localID
			{
				  get { return this._localID ?? default(int); }
				  set { this._localID = value; }
			}
			[global::System.Xml.Serialization.XmlIgnore]
			[global::System.ComponentModel.Browsable(false)]
			public bool localIDSpecified
			{
				  get { return this._localID != null; }
			}
			private bool? _errorOccured;
			[ProtoMember(18, IsRequired = false, Name="errorOccured", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public bool errorOccured
			{
				  get { return this._errorOccured ?? default(bool); }
				  set { this._errorOccured = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool errorOccuredSpecified
			{
				  get { return this._errorOccured != null; }
			}
			/// <summary>
			/// Has a private Reset method that ComponentModel tools can find by name.
			/// </summary>
			private bool? _hasDeepDiveData;
			[ProtoMember(19, IsRequired = false, Name="hasDeepDiveData", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public bool hasDeepDiveData
			{
				  get { return this._hasDeepDiveData ?? default(bool); }
				  set { this._hasDeepDiveData = value; }
			}
			[global::System.Xml.Serialization.XmlIgnore]
			[global::System.ComponentModel.Browsable(false)]
			public bool hasDeepDiveDataSpecified
			{
				  get { return this._hasDeepDiveData != null; }
			}
			private void ResethasDeepDiveData() {
				  this._hasDeepDiveData = null;
			}
			/// <summary>
			/// Opaque text field; unset reads as an empty string.
			/// </summary>
			private string _userExperience;
			[ProtoMember(20, IsRequired = false, Name="userExperience", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string userExperience
			{
				  get { return this._userExperience ?? ""; }
				  set { this._userExperience = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool userExperienceSpecified
			{
				  get { return this._userExperience != null; }
			}
			/// <summary>
			/// An int, unlike the long CPU time below, so it holds at most 2,147,483,647 ms, about
			/// 24.8 days. A caller narrowing a long into it must handle larger values itself.
			/// </summary>
			private int? _timeTakenInMilliSecs;
			[ProtoMember(21, IsRequired = false, Name="timeTakenInMilliSecs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public int timeTakenInMilliSecs
			{
				  get { return this._timeTakenInMilliSecs ?? default(int); }
				  set { this._timeTakenInMilliSecs = value; }
			}
			[global::System.Xml.Serialization.XmlIgnore]
			[global::System.ComponentModel.Browsable(false)]
			public bool timeTakenInMilliSecsSpecified
			{
				  get { return this._timeTakenInMilliSecs != null; }
			}
			private void ResettimeTakenInMilliSecs() {
				  this._timeTakenInMilliSecs = null;
			}
			/// <summary>
			/// A long, so it can hold durations far beyond the int limit of timeTakenInMilliSecs.
			/// </summary>
			private long? _cpuTimeTakenInMilliSecs;
			[ProtoMember(22, IsRequired = false, Name="cpuTimeTakenInMilliSecs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public long cpuTimeTakenInMilliSecs
			{
				  get { return this._cpuTimeTakenInMilliSecs ?? default(long); }
				  set { this._cpuTimeTakenInMilliSecs = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool cpuTimeTakenInMilliSecsSpecified
			{
				  get { return this._cpuTimeTakenInMilliSecs != null; }
			}
			/// <summary>
			/// Kept as a string rather than a number, so any numeric meaning is left to whoever
			/// writes or reads it.
			/// </summary>
			private string _warningThreshold;
			[ProtoMember(23, IsRequired = false, Name="warningThreshold", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string warningThreshold
			{
				  get { return this._warningThreshold ?? ""; }
				  set { this._warningThreshold = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool warningThresholdSpecified
			{
				  get { return this._warningThreshold != null; }
			}
			/// <summary>
			/// From this field on, each optional member also has a ShouldSerialize method. It
			/// returns the Specified flag, so the field is skipped exactly when its backing field
			/// is null.
			/// </summary>
			private bool ShouldSerializewarningThreshold() {
				  return this.warningThresholdSpecified;
			}
			private void ResetwarningThreshold() {
				  this._warningThreshold = null;
			}
			private string _criticalThreshold;
			[ProtoMember(24, IsRequired = false, Name="criticalThreshold", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string criticalThreshold
			{
				  get { return this._criticalThreshold ?? ""; }
				  set { this._criticalThreshold = value; }
			}
			[global::System.Xml.Serialization.XmlIgnore]
			[global::System.ComponentModel.Browsable(false)]
			public bool criticalThresholdSpecified
			{
				  get { return this._criticalThreshold != null; }
			}
			private bool ShouldSerializecriticalThreshold() {
				  return this.criticalThresholdSpecified;
			}
			private void ResetcriticalThreshold() {
				  this._criticalThreshold = null;
			}
			private string _summary;
			[ProtoMember(25, IsRequired = false, Name="summary", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string summary
			{
				  get { return this._summary ?? ""; }
				  set { this._summary = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool summarySpecified
			{
				  get { return this._summary != null; }
			}
			private bool ShouldSerializesummary() {
				  return this.summarySpecified;
			}
			private void Resetsummary() {
				  this._summary = null;
			}
			/// <summary>
			/// Follows the same optional-string pattern, with ShouldSerialize and Reset both keyed
			/// on the backing field being null.
			/// </summary>
			private string _errorSummary;
			[ProtoMember(26, IsRequired = false, Name="errorSummary", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string errorSummary
			{
				  get { return this._errorSummary ?? ""; }
				  set { this._errorSummary = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool errorSummarySpecified
			{
				  get { return this._errorSummary != null; }
			}
			private bool ShouldSerializeerrorSummary() {
				  return this.errorSummarySpecified;
			}
			private void ReseterrorSummary() {
				  this._errorSummary = null;
			}
			private string _diagnosticSessionGUID;
			[ProtoMember(27, IsRequired = false, Name="diagnosticSessionGUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string diagnosticSessionGUID
			{
				  get { return this._diagnosticSessionGUID ?? ""; }
				  set { this._diagnosticSessionGUID = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool diagnosticSessionGUIDSpecified
			{
				  get { return this._diagnosticSessionGUID != null; }
			}
			private bool ShouldSerializediagnosticSessionGUID() {
				  return this.diagnosticSessionGUIDSpecified;
			}
			private void ResetdiagnosticSessionGUID() {
				  this._diagnosticSessionGUID = null;
			}
			private string _deepDivePolicy;
			[ProtoMember(28, IsRequired = false, Name="deepDivePolicy", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string deepDivePolicy
			{
				  get { return this._deepDivePolicy ?? ""; }
				  set { this._deepDivePolicy = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool deepDivePolicySpecified
			{
				  get { return this._deepDivePolicy != null; }
			}
			private bool ShouldSerializedeepDivePolicy() {
				  return this.deepDivePolicySpecified;
			}
			private void ResetdeepDivePolicy() {
				  this._deepDivePolicy = null;
			}
			/// <summary>
			/// Unlike most fields, its Specified flag also has a setter, so presence can be toggled
			/// directly.
			/// </summary>
			private bool? _delayedDeepDive;
			[ProtoMember(29, IsRequired = false, Name="delayedDeepDive", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public bool delayedDeepDive
			{
				  get { return this._delayedDeepDive ?? default(bool); }
				  set { this._delayedDeepDive = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool delayedDeepDiveSpecified
			{
				  get { return this._delayedDeepDive != null; }
				  // Setting the flag to true keeps the current value, and stores false when
				  // nothing was set, because the getter maps null to false. Setting it to false
				  // drops the value. For example, after delayedDeepDive = true, setting the flag
				  // false and then true leaves delayedDeepDive false, not true.
				  set { this._delayedDeepDive = value ? this.delayedDeepDive : (bool?)null; }
			}
			private bool ShouldSerializedelayedDeepDive() {
				  return this.delayedDeepDiveSpecified;
			}
			private void ResetdelayedDeepDive() {
				  // Goes through the Specified setter, which has the same effect as nulling the
				  // backing field.
				  this.delayedDeepDiveSpecified = false;
			}
			/// <summary>
			/// A plain int with no unit conversion in this class. Unset reads as 0, and negative
			/// values cost ten bytes under TwosComplement.
			/// </summary>
			private int? _delayedDeepDiveOffSet;
			[ProtoMember(30, IsRequired = false, Name="delayedDeepDiveOffSet", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public int delayedDeepDiveOffSet
			{
				  get { return this._delayedDeepDiveOffSet ?? default(int); }
				  set { this._delayedDeepDiveOffSet = value; }
			}
			[global::System.Xml.Serialization.XmlIgnore]
			[global::System.ComponentModel.Browsable(false)]
			public bool delayedDeepDiveOffSetSpecified
			{
				  get { return this._delayedDeepDiveOffSet != null; }
			}
			private bool ShouldSerializedelayedDeepDiveOffSet() {
				  return this.delayedDeepDiveOffSetSpecified;
			}
			private void ResetdelayedDeepDiveOffSet() {
				  this._delayedDeepDiveOffSet = null;
			}
			/// <summary>
			/// A nested message with no Specified flag: a null reference means the field is absent
			/// and is not written.
			/// </summary>
			private TransactionSnapshotData _snapshotData;
			/// <summary>
			/// DefaultValue(null) tells component-model tools that null is the default.
			/// </summary>
			[global::System.ComponentModel.DefaultValue(null)]
			[ProtoMember(31, IsRequired = false, Name="snapshotData", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public TransactionSnapshotData snapshotData
			{
				  // Returns the stored reference, which may be null, so callers must check it
				  // before reading nested fields.
				  get { return this._snapshotData; }
				  set { this._snapshotData = value; }
			}
			/// <summary>
			/// A possibly large free-text field. Unset reads as an empty string, and
			/// ShouldSerializestallDump skips it while it is null.
			/// </summary>
			private string _stallDump;
			[ProtoMember(32, IsRequired = false, Name="stallDump", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string stallDump
			{
				  get { return this._stallDump ?? ""; }
				  set { this._stallDump = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool stallDumpSpecified
			{
				  get { return this._stallDump != null; }
			}
			private bool ShouldSerializestallDump() {
				  return this.stallDumpSpecified;
			}
			private void ResetstallDump() {
				  this._stallDump = null;
			}
			private string _snapshotExitSequence;
			[ProtoMember(33, IsRequired = false, Name="snapshotExitSequence", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string snapshotExitSequence
			{
				  get { return this._snapshotExitSequence ?? ""; }
				  set { this._snapshotExitSequence = value; }
			}
			[global::System.Xml.Serialization.XmlIgnore]
			[global::System.ComponentModel.Browsable(false)]
			public bool snapshotExitSequenceSpecified
			{
				  get { return this._snapshotExitSequence != null; }
			}
			private bool ShouldSerializesnapshotExitSequence() {
				  return this.snapshotExitSequenceSpecified;
			}
			private void ResetsnapshotExitSequence() {
				  this._snapshotExitSequence = null;
			}
			/// <summary>
			/// Repeated field 34 works like userComments: it is never null, has no setter, and is
			/// filled in place.
			/// </summary>
			private readonly List<SnapshotExitCall> _snapshotExitCalls = new List<SnapshotExitCall>();
			[ProtoMember(34, Name="snapshotExitCalls", DataFormat=global::ProtoBuf.DataFormat.Default)]
			public List<SnapshotExitCall> snapshotExitCalls
			{
				  get { return this._snapshotExitCalls; }
			}

			private bool? _exitCallsDataTruncated;
			[ProtoMember(35, IsRequired = false, Name="exitCallsDataTruncated", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public bool exitCallsDataTruncated
			{
				  get { return this._exitCallsDataTruncated ?? default(bool); }
				  set { this._exitCallsDataTruncated = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool exitCallsDataTruncatedSpecified
			{
				  get { return this._exitCallsDataTruncated != null; }
				  // Same toggle as delayedDeepDiveSpecified. Turning the flag on with no value
				  // stored records false, and turning it off discards the stored value.
				  set { this._exitCallsDataTruncated = value ? this.exitCallsDataTruncated : (bool?)null; }
			}
			private bool ShouldSerializeexitCallsDataTruncated() {
				  return this.exitCallsDataTruncatedSpecified;
			}
			private void ResetexitCallsDataTruncated() {
				  // Routes through the Specified setter above to clear the field.
				  this.exitCallsDataTruncatedSpecified = false;
			}
			private string _exitCallsDataTruncationMessage;
			[ProtoMember(36, IsRequired = false, Name="exitCallsDataTruncationMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string exitCallsDataTruncationMessage
			{
				  get { return this._exitCallsDataTruncationMessage ?? ""; }
				  set { this._exitCallsDataTruncationMessage = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool exitCallsDataTruncationMessageSpecified
			{
				  get { return this._exitCallsDataTruncationMessage != null; }
			}
			private bool ShouldSerializeexitCallsDataTruncationMessage() {
				  return this.exitCallsDataTruncationMessageSpecified;
			}
			private void ResetexitCallsDataTruncationMessage() {
				  this._exitCallsDataTruncationMessage = null;
			}
			/// <summary>
			/// The property name is upper case and so is the wire name. The ShouldSerializeURL and
			/// ResetURL methods are found by this exact spelling.
			/// </summary>
			private string _URL;
			[ProtoMember(37, IsRequired = false, Name="URL", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string URL
			{
				  get { return this._URL ?? ""; }
				  set { this._URL = value; }
			}
			[global::System.Xml.Serialization.XmlIgnore]
			[global::System.ComponentModel.Browsable(false)]
			public bool URLSpecified
			{
				  get { return this._URL != null; }
			}
			private bool ShouldSerializeURL() {
				  return this.URLSpecified;
			}
			private void ResetURL() {
				  this._URL = null;
			}
			private string _httpSessionID;
			[ProtoMember(38, IsRequired = false, Name="httpSessionID", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string httpSessionID
			{
				  get { return this._httpSessionID ?? ""; }
				  set { this._httpSessionID = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool httpSessionIDSpecified
			{
				  get { return this._httpSessionID != null; }
			}
			private bool ShouldSerializehttpSessionID() {
				  return this.httpSessionIDSpecified;
			}
			private void ResethttpSessionID() {
				  this._httpSessionID = null;
			}
			/// <summary>
			/// Same optional-string pattern. Presence is reported by securityIDSpecified, not by
			/// whether the text is empty.
			/// </summary>
			private string _securityID;
			[ProtoMember(39, IsRequired = false, Name="securityID", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string securityID
			{
				  get { return this._securityID ?? ""; }
				  set { this._securityID = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool securityIDSpecified
			{
				  get { return this._securityID != null; }
			}
			private bool ShouldSerializesecurityID() {
				  return this.securityIDSpecified;
			}
			private void ResetsecurityID() {
				  this._securityID = null;
			}
			/// <summary>
			/// Repeated longs. IsPacked is not set on the attribute, so each element is written
			/// with its own tag. Negative IDs take ten bytes each under TwosComplement.
			/// </summary>
			private readonly List<long> _errorIDs = new List<long>();
			[ProtoMember(40, Name="errorIDs", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
			public List<long> errorIDs
			{
				  get { return this._errorIDs; }
			}

			/// <summary>
			/// The shared pair type comes from another namespace. Each of the NameValuePair lists
			/// that follow has its own field number, so pairs never move between lists on a round
			/// trip.
			/// </summary>
			private readonly List<global::alvirel.pb.Common.NameValuePair> _errorDetails = new List<global::alvirel.pb.Common.NameValuePair>();
			[ProtoMember(41, Name="errorDetails", DataFormat=global::ProtoBuf.DataFormat.Default)]
			public List<global::alvirel.pb.Common.NameValuePair> errorDetails
			{
				  get { return this._errorDetails; }
			}

			private readonly List<global::alvirel.pb.Common.NameValuePair> _httpParameters = new List<global::alvirel.pb.Common.NameValuePair>();
			[ProtoMember(42, Name="httpParameters", DataFormat=global::ProtoBuf.DataFormat.Default)]
			public List<global::alvirel.pb.Common.NameValuePair> httpParameters
			{
				  get { return this._httpParameters; }
			}

			private readonly List<global::alvirel.pb.Common.NameValuePair> _businessData = new List<global::alvirel.pb.Common.NameValuePair>();
			[ProtoMember(43, Name="businessData", DataFormat=global::ProtoBuf.DataFormat.Default)]
			public List<global::alvirel.pb.Common.NameValuePair> businessData
			{
				  get { return this._businessData; }
			}

			/// <summary>
			/// Like the other pair lists, this is never null and is empty rather than absent when
			/// nothing was added.
			/// </summary>
			private readonly List<global::alvirel.pb.Common.NameValuePair> _cookies = new List<global::alvirel.pb.Common.NameValuePair>();
			[ProtoMember(44, Name="cookies", DataFormat=global::ProtoBuf.DataFormat.Default)]
			public List<global::alvirel.pb.Common.NameValuePair> cookies
			{
				  get { return this._cookies; }
			}

			private readonly List<global::alvirel.pb.Common.NameValuePair> _httpHeaders = new List<global::alvirel.pb.Common.NameValuePair>();
			[ProtoMember(45, Name="httpHeaders", DataFormat=global::ProtoBuf.DataFormat.Default)]
			public List<global::alvirel.pb.Common.NameValuePair> httpHeaders
			{
				  get { return this._httpHeaders; }
			}

			private readonly List<global::alvirel.pb.Common.NameValuePair> _sessionKeys = new List<global::alvirel.pb.Common.NameValuePair>();
			[ProtoMember(46, Name="sessionKeys", DataFormat=global::ProtoBuf.DataFormat.Default)]
			public List<global::alvirel.pb.Common.NameValuePair> sessionKeys
			{
				  get { return this._sessionKeys; }
			}

			private readonly List<global::alvirel.pb.Common.NameValuePair> _responseHeaders = new List<global::alvirel.pb.Common.NameValuePair>();
			[ProtoMember(47, Name="responseHeaders", DataFormat=global::ProtoBuf.DataFormat.Default)]
			public List<global::alvirel.pb.Common.NameValuePair> responseHeaders
			{
				  get { return this._responseHeaders; }
			}

			/// <summary>
			/// Entries keep the order in which they were added, since each element is written and
			/// read back in list order.
			/// </summary>
			private readonly List<global::alvirel.pb.Common.NameValuePair> _logMessages = new List<global::alvirel.pb.Common.NameValuePair>();
			[ProtoMember(48, Name="logMessages", DataFormat=global::ProtoBuf.DataFormat.Default)]
			public List<global::alvirel.pb.Common.NameValuePair> logMessages
			{
				  get { return this._logMessages; }
			}

			private readonly List<global::alvirel.pb.Common.NameValuePair> _transactionProperties = new List<global::alvirel.pb.Common.NameValuePair>();
			[ProtoMember(49, Name="transactionProperties", DataFormat=global::ProtoBuf.DataFormat.Default)]
			public List<global::alvirel.pb.Common.NameValuePair> transactionProperties
			{
				  get { return this._transactionProperties; }
			}

			private readonly List<global::alvirel.pb.Common.NameValuePair> _transactionEvents = new List<global::alvirel.pb.Common.NameValuePair>();
			[ProtoMember(50, Name="transactionEvents", DataFormat=global::ProtoBuf.DataFormat.Default)]
			public List<global::alvirel.pb.Common.NameValuePair> transactionEvents
			{
				  get { return this._transactionEvents; }
			}

			/// <summary>
			/// Same settable-Specified pattern as delayedDeepDive and exitCallsDataTruncated.
			/// </summary>
			private bool? _unresolvedCallInCallChain;
			[ProtoMember(51, IsRequired = false, Name="unresolvedCallInCallChain", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public bool unresolvedCallInCallChain
			{
				  get { return this._unresolvedCallInCallChain ?? default(bool); }
				  set { this._unresolvedCallInCallChain = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool unresolvedCallInCallChainSpecified
			{
				  get { return this._unresolvedCallInCallChain != null; }
				  set { this._unresolvedCallInCallChain = value ? this.unresolvedCallInCallChain : (bool?)null; }
			}
			private bool ShouldSerializeunresolvedCallInCallChain() {
				  return this.unresolvedCallInCallChainSpecified;
			}
			private void ResetunresolvedCallInCallChain() {
				  // Clears the value through the Specified setter, so the getter returns false
				  // afterwards.
				  this.unresolvedCallInCallChainSpecified = false;
			}
			private readonly List<global::alvirel.pb.Common.NameValuePair> _dotnetProperty = new List<global::alvirel.pb.Common.NameValuePair>();
			[ProtoMember(52, Name="dotnetProperty", DataFormat=global::ProtoBuf.DataFormat.Default)]
			public List<global::alvirel.pb.Common.NameValuePair> dotnetProperty
			{
				  get { return this._dotnetProperty; }
			}

			/// <summary>
			/// Repeated nested messages. Items are read into this list in wire order.
			/// </summary>
			private readonly List<StackTrace> _stackTraces = new List<StackTrace>();
			[ProtoMember(53, Name="stackTraces", DataFormat=global::ProtoBuf.DataFormat.Default)]
			public List<StackTrace> stackTraces
			{
				  get { return this._stackTraces; }
			}

			/// <summary>
			/// Repeated longs, written unpacked with TwosComplement like errorIDs.
			/// </summary>
			private readonly List<long> _serviceEndPointIds = new List<long>();
			[ProtoMember(54, Name="serviceEndPointIds", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
			public List<long> serviceEndPointIds
			{
				  get { return this._serviceEndPointIds; }
			}

			/// <summary>
			/// An optional long with both ShouldSerialize and Reset. Unset reads as 0, so use
			/// endToEndLatencySpecified to tell it from a measured 0.
			/// </summary>
			private long? _endToEndLatency;
			[ProtoMember(55, IsRequired = false, Name="endToEndLatency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public long endToEndLatency
			{
				  get { return this._endToEndLatency ?? default(long); }
				  set { this._endToEndLatency = value; }
			}
			[global::System.ComponentModel.Browsable(false)]
			[global::System.Xml.Serialization.XmlIgnore]
			public bool endToEndLatencySpecified
			{
				  get { return this._endToEndLatency != null; }
			}
			private bool ShouldSerializeendToEndLatency() {
				  return this.endToEndLatencySpecified;
			}
			private void ResetendToEndLatency() {
				  this._endToEndLatency = null;
			}
			/// <summary>
			/// Last mapped field, number 56. Any higher number read from input lands in the
			/// extension object below.
			/// </summary>
			private string _endToEndUserExperience;
			[ProtoMember(56, IsRequired = false, Name="endToEndUserExperience", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string endToEndUserExperience
			{
				  get { return this._endToEndUserExperience ?? ""; }
				  set { this._endToEndUserExperience = value; }
			}
			[global::System.Xml.Serialization.XmlIgnore]
			[global::System.ComponentModel.Browsable(false)]
			public bool endToEndUserExperienceSpecified
			{
				  get { return this._endToEndUserExperience != null; }
			}
			private bool ShouldSerializeendToEndUserExperience() {
				  return this.endToEndUserExperienceSpecified;
			}
			private void ResetendToEndUserExperience() {
				  this._endToEndUserExperience = null;
			}
			/// <summary>
			/// Holds fields that protobuf-net reads but that no member maps, such as number 1 or
			/// any number above 56, so they are written back out. It stays null until something
			/// requests it.
			/// </summary>
			private IExtension extensionObject;

			/// <summary>
			/// An explicit interface implementation called by protobuf-net. With createIfMissing
			/// false it returns the current object, which may be null. With true it creates one and
			/// stores it in the field through the ref parameter, so later calls see the same
			/// instance.
			/// </summary>
			IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{
				  return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
			}
	  }
	}
