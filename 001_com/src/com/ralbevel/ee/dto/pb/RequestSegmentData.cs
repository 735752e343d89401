/*
 * Holds one request segment's data as a protobuf-net message contract, so it can be written to and
 * read from the protobuf wire format. Each scalar lives in a nullable or reference field where
 * null means "never set", and its public property hides that by returning a default. The Has*
 * properties expose the same null test, so callers can tell an unset value from one set to its
 * default. Repeated values live in read-only lists created with the object, which callers fill in
 * place. Unknown fields kept during deserialization go to the extension object that the library
 * manages through IExtensible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestSegmentData")]
  internal class RequestSegmentData : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Nullable backing field: null means no id has been set or read, and that is the only state
    /// HasId checks. The same nullable pattern is used for every bool, int and long scalar below.
    /// </summary>
    private long? _id;
          
    private bool? _archived;
          
    /// <summary>
    /// String fields use null as "unset"; the matching properties return a fallback value instead
    /// of null, while the Has* properties test this field directly.
    /// </summary>
    private string _requestGUID;
    private long? _businessTransactionId;
    private long? _applicationId;
    private long? _applicationComponentId;
    private long? _applicationComponentNodeId;
    private bool? _async;
    private string _threadID;
    private string _threadName;
    /// <summary>
    /// LocalStartTime and ServerStartTime are stored apart as raw long values; nothing in this
    /// class converts or compares them.
    /// </summary>
    private long? _localStartTime;
    private long? _serverStartTime;
    private bool? _firstInChain;
    private string _callChain;
    /// <summary>
    /// Unlike the long ids above, the local id is a 32-bit int, so it is limited to the range
    /// −2,147,483,648 to 2,147,483,647.
    /// </summary>
    private int? _localID;
    private bool? _errorOccured;
    private bool? _hasDeepDiveData;
    private string _userExperience;
    /// <summary>
    /// Wall time is an int of milliseconds while CPU time below is a long; the int tops out at
    /// 2,147,483,647 ms, about 24.8 days.
    /// </summary>
    private int? _timeTakenInMilliSecs;
    private long? _cpuTimeTakenInMilliSecs;
    private string _warningThreshold;
    private string _criticalThreshold;
    private string _summary;
    private string _errorSummary;
    private string _diagnosticSessionGUID;
    private string _deepDivePolicy;
    private bool? _delayedDeepDive;
    private int? _delayedDeepDiveOffSet;
    /// <summary>
    /// Nested message held as a plain reference with no fallback, so it stays null until assigned
    /// or read from the wire.
    /// </summary>
    private TransactionSnapshotData _snapshotData;
    private string _stallDump;
    private string _snapshotExitSequence;
    private bool? _exitCallsDataTruncated;
    private string _exitCallsDataTruncationMessage;
    private string _URL;
    private string _httpSessionID;
    private string _securityID;
    private bool? _unresolvedCallInCallChain;
    private long? _endToEndLatency;
    private string _endToEndUserExperience;
    /// <summary>
    /// Storage for the protobuf extension data, reached only through GetExtensionObject at the end
    /// of the class.
    /// </summary>
    private IExtension extensionObject;

    /// <summary>
    /// Tag 2 with TwosComplement writes the value as a plain varint, so a negative id takes the
    /// full ten bytes rather than a zigzag encoding. Tags in this class run from 2 to 56, each used
    /// once, and must not be renumbered without breaking already encoded data.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long Id
    {
      // Unset reads as 0. For example, a new instance returns 0 with HasId false, and after Id = 0
      // it still returns 0 but HasId is true, since the field is no longer null.
      get { return _id ?? default(long); }
      set { _id = value; }
    }
  
    /// <summary>
    /// Created once with the object and never replaced, so UserComments is never null and callers
    /// add items to the returned list instead of assigning a new one.
    /// </summary>
    private readonly List<UserComment> _userComments = new List<UserComment>();
    /// <summary>
    /// Repeated fields carry no IsRequired flag; an empty list simply has no elements to write.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, Name=@"userComments", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<UserComment> UserComments
    {
      // Returns the live list, so any change a caller makes to it is a change to this message.
      get { return _userComments; }
    }

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"archived", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool Archived
    {
      get { return _archived ?? default(bool); }
      set { _archived = value; }
    }

    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"requestGUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string RequestGuid
    {
      // When unset, the getter returns the result of ic.r with fixed arguments rather than null;
      // other string properties pass different argument pairs, and Url passes this same pair.
      get { return _requestGUID ?? global::AlviRel.Agent.Interceptors.ic.r(1004335569, 4, null); }
      set { _requestGUID = value; }
    }

    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"businessTransactionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long BusinessTransactionId
    {
      // Like every long id here, an unset business transaction id reads as 0 and can only be told
      // apart from a real 0 through HasBusinessTransactionId.
      get { return _businessTransactionId ?? default(long); }
      set { _businessTransactionId = value; }
    }

    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"applicationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long ApplicationId
    {
      get { return _applicationId ?? default(long); }
      set { _applicationId = value; }
    }

    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"applicationComponentId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long ApplicationComponentId
    {
      get { return _applicationComponentId ?? default(long); }
      set { _applicationComponentId = value; }
    }

    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"applicationComponentNodeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long ApplicationComponentNodeId
    {
      get { return _applicationComponentNodeId ?? default(long); }
      set { _applicationComponentNodeId = value; }
    }

    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"async", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool Async
    {
      // An unset flag reads as false; HasAsync is the only way to know whether false was actually
      // set.
      get { return _async ?? default(bool); }
      set { _async = value; }
    }

    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"threadID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string ThreadId
    {
      // Fallback uses a different argument pair from RequestGuid; HttpSessionId below reuses the
      // pair of ThreadName, not this one.
      get { return _threadID ?? global::AlviRel.Agent.Interceptors.ic.r(1004335573, 0, null); }
      set { _threadID = value; }
    }

    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"threadName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string ThreadName
    {
      get { return _threadName ?? global::AlviRel.Agent.Interceptors.ic.r(1004335572, 1, null); }
      set { _threadName = value; }
    }

    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"localStartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long LocalStartTime
    {
      get { return _localStartTime ?? default(long); }
      set { _localStartTime = value; }
    }

    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"serverStartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long ServerStartTime
    {
      get { return _serverStartTime ?? default(long); }
      set { _serverStartTime = value; }
    }

    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"firstInChain", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool FirstInChain
    {
      get { return _firstInChain ?? default(bool); }
      set { _firstInChain = value; }
    }

    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"callChain", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string CallChain
    {
      // CallChain is kept as a single string; the class does not parse or check its contents.
      get { return _callChain ?? global::AlviRel.Agent.Interceptors.ic.r(1004335570, 7, null); }
      set { _callChain = value; }
    }

    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"localID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int LocalId
    {
      get { return _localID ?? default(int); }
      set { _localID = value; }
    }

    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"errorOccured", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool ErrorOccured
    {
      // Field and property keep the spelling "Occured" as declared; renaming the property would
      // change the public member but not the wire name in the attribute.
      get { return _errorOccured ?? default(bool); }
      set { _errorOccured = value; }
    }

    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"hasDeepDiveData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool HasDeepDiveData
    {
      get { return _hasDeepDiveData ?? default(bool); }
      set { _hasDeepDiveData = value; }
    }

    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"userExperience", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string UserExperience
    {
      get { return _userExperience ?? global::AlviRel.Agent.Interceptors.ic.r(1004335574, 3, null); }
      set { _userExperience = value; }
    }

    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"timeTakenInMilliSecs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int TimeTakenInMilliSecs
    {
      get { return _timeTakenInMilliSecs ?? default(int); }
      set { _timeTakenInMilliSecs = value; }
    }

    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"cpuTimeTakenInMilliSecs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long CpuTimeTakenInMilliSecs
    {
      get { return _cpuTimeTakenInMilliSecs ?? default(long); }
      set { _cpuTimeTakenInMilliSecs = value; }
    }

    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"warningThreshold", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string WarningThreshold
    {
      // Falls back with the same ic.r arguments as UserExperience, so both unset properties read
      // through an identical call.
      get { return _warningThreshold ?? global::AlviRel.Agent.Interceptors.ic.r(1004335574, 3, null); }
      set { _warningThreshold = value; }
    }

    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"criticalThreshold", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string CriticalThreshold
    {
      // DiagnosticSessionGuid and DeepDivePolicy reuse this exact argument pair for their
      // fallback.
      get { return _criticalThreshold ?? global::AlviRel.Agent.Interceptors.ic.r(1004335571, 6, null); }
      set { _criticalThreshold = value; }
    }

    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"summary", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Summary
    {
      get { return _summary ?? global::AlviRel.Agent.Interceptors.ic.r(1004335568, 5, null); }
      set { _summary = value; }
    }

    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"errorSummary", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string ErrorSummary
    {
      // SnapshotExitSequence and SecurityId share this fallback argument pair with ErrorSummary.
      get { return _errorSummary ?? global::AlviRel.Agent.Interceptors.ic.r(1004335581, 8, null); }
      set { _errorSummary = value; }
    }

    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"diagnosticSessionGUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string DiagnosticSessionGuid
    {
      get { return _diagnosticSessionGUID ?? global::AlviRel.Agent.Interceptors.ic.r(1004335571, 6, null); }
      set { _diagnosticSessionGUID = value; }
    }

    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"deepDivePolicy", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string DeepDivePolicy
    {
      get { return _deepDivePolicy ?? global::AlviRel.Agent.Interceptors.ic.r(1004335571, 6, null); }
      set { _deepDivePolicy = value; }
    }

    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"delayedDeepDive", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool DelayedDeepDive
    {
      // This flag and its offset are independent fields; setting one does not set or clear the
      // other.
      get { return _delayedDeepDive ?? default(bool); }
      set { _delayedDeepDive = value; }
    }

    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"delayedDeepDiveOffSet", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int DelayedDeepDiveOffSet
    {
      get { return _delayedDeepDiveOffSet ?? default(int); }
      set { _delayedDeepDiveOffSet = value; }
    }

    /// <summary>
    /// DefaultValue(null) marks null as this member's default for the component model and the
    /// serializer.
    /// </summary>
    [global::System.ComponentModel.DefaultValue(null)]
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"snapshotData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public TransactionSnapshotData SnapshotData
    {
      // No fallback here: callers must check for null before reading into the snapshot, and there
      // is no HasSnapshotData property.
      get { return _snapshotData; }
      set { _snapshotData = value; }
    }

    [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name=@"stallDump", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string StallDump
    {
      // StallDump, ExitCallsDataTruncationMessage and EndToEndUserExperience share this fallback
      // argument pair.
      get { return _stallDump ?? global::AlviRel.Agent.Interceptors.ic.r(1004335575, 2, null); }
      set { _stallDump = value; }
    }

    [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name=@"snapshotExitSequence", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string SnapshotExitSequence
    {
      get { return _snapshotExitSequence ?? global::AlviRel.Agent.Interceptors.ic.r(1004335581, 8, null); }
      set { _snapshotExitSequence = value; }
    }

    /// <summary>
    /// Exit calls are kept as a read-only list like the other repeated fields, so it is empty, not
    /// null, when no calls were recorded.
    /// </summary>
    private readonly List<SnapshotExitCall> _snapshotExitCalls = new List<SnapshotExitCall>();
    [global::ProtoBuf.ProtoMember(34, Name=@"snapshotExitCalls", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<SnapshotExitCall> SnapshotExitCalls
    {
      get { return _snapshotExitCalls; }
    }

    [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name=@"exitCallsDataTruncated", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool ExitCallsDataTruncated
    {
      // An unset truncation flag reads as false, the same value as an explicit "not truncated";
      // HasExitCallsDataTruncated separates the two.
      get { return _exitCallsDataTruncated ?? default(bool); }
      set { _exitCallsDataTruncated = value; }
    }

    [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name=@"exitCallsDataTruncationMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string ExitCallsDataTruncationMessage
    {
      get { return _exitCallsDataTruncationMessage ?? global::AlviRel.Agent.Interceptors.ic.r(1004335575, 2, null); }
      set { _exitCallsDataTruncationMessage = value; }
    }

    [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name=@"URL", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Url
    {
      // Shares the fallback arguments of RequestGuid.
      get { return _URL ?? global::AlviRel.Agent.Interceptors.ic.r(1004335569, 4, null); }
      set { _URL = value; }
    }

    [global::ProtoBuf.ProtoMember(38, IsRequired = false, Name=@"httpSessionID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string HttpSessionId
    {
      get { return _httpSessionID ?? global::AlviRel.Agent.Interceptors.ic.r(1004335572, 1, null); }
      set { _httpSessionID = value; }
    }

    [global::ProtoBuf.ProtoMember(39, IsRequired = false, Name=@"securityID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string SecurityId
    {
      get { return _securityID ?? global::AlviRel.Agent.Interceptors.ic.r(1004335581, 8, null); }
      set { _securityID = value; }
    }

    /// <summary>
    /// Repeated long ids use TwosComplement like the scalar ids, so negative entries are written as
    /// ten-byte varints.
    /// </summary>
    private readonly List<long> _errorIDs = new List<long>();
    [global::ProtoBuf.ProtoMember(40, Name=@"errorIDs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<long> ErrorIds
    {
      get { return _errorIDs; }
    }
  
    /// <summary>
    /// All the name/value collections use one shared pair type from another namespace; this class
    /// only holds them and applies no key uniqueness or ordering, so duplicate names stay as added.
    /// </summary>
    private readonly List<global::alvirel.pb.Common.NameValuePair> _errorDetails = new List<global::alvirel.pb.Common.NameValuePair>();
    [global::ProtoBuf.ProtoMember(41, Name=@"errorDetails", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::alvirel.pb.Common.NameValuePair> ErrorDetails
    {
      get { return _errorDetails; }
    }

    /// <summary>
    /// HTTP parameters, cookies, request headers, response headers and session keys are kept in
    /// separate lists under their own tags, 42 through 47.
    /// </summary>
    private readonly List<global::alvirel.pb.Common.NameValuePair> _httpParameters = new List<global::alvirel.pb.Common.NameValuePair>();
    [global::ProtoBuf.ProtoMember(42, Name=@"httpParameters", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::alvirel.pb.Common.NameValuePair> HttpParameters
    {
      get { return _httpParameters; }
    }

    private readonly List<global::alvirel.pb.Common.NameValuePair> _businessData = new List<global::alvirel.pb.Common.NameValuePair>();
    [global::ProtoBuf.ProtoMember(43, Name=@"businessData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::alvirel.pb.Common.NameValuePair> BusinessData
    {
      get { return _businessData; }
    }

    private readonly List<global::alvirel.pb.Common.NameValuePair> _cookies = new List<global::alvirel.pb.Common.NameValuePair>();
    [global::ProtoBuf.ProtoMember(44, Name=@"cookies", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::alvirel.pb.Common.NameValuePair> Cookies
    {
      get { return _cookies; }
    }

    private readonly List<global::alvirel.pb.Common.NameValuePair> _httpHeaders = new List<global::alvirel.pb.Common.NameValuePair>();
    [global::ProtoBuf.ProtoMember(45, Name=@"httpHeaders", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::alvirel.pb.Common.NameValuePair> HttpHeaders
    {
      get { return _httpHeaders; }
    }

    private readonly List<global::alvirel.pb.Common.NameValuePair> _sessionKeys = new List<global::alvirel.pb.Common.NameValuePair>();
    [global::ProtoBuf.ProtoMember(46, Name=@"sessionKeys", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::alvirel.pb.Common.NameValuePair> SessionKeys
    {
      get { return _sessionKeys; }
    }

    private readonly List<global::alvirel.pb.Common.NameValuePair> _responseHeaders = new List<global::alvirel.pb.Common.NameValuePair>();
    [global::ProtoBuf.ProtoMember(47, Name=@"responseHeaders", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::alvirel.pb.Common.NameValuePair> ResponseHeaders
    {
      get { return _responseHeaders; }
    }

    private readonly List<global::alvirel.pb.Common.NameValuePair> _logMessages = new List<global::alvirel.pb.Common.NameValuePair>();
    [global::ProtoBuf.ProtoMember(48, Name=@"logMessages", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::alvirel.pb.Common.NameValuePair> LogMessages
    {
      get { return _logMessages; }
    }

    /// <summary>
    /// Transaction properties and transaction events are also separate lists, under tags 49 and 50.
    /// </summary>
    private readonly List<global::alvirel.pb.Common.NameValuePair> _transactionProperties = new List<global::alvirel.pb.Common.NameValuePair>();
    [global::ProtoBuf.ProtoMember(49, Name=@"transactionProperties", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::alvirel.pb.Common.NameValuePair> TransactionProperties
    {
      get { return _transactionProperties; }
    }

    private readonly List<global::alvirel.pb.Common.NameValuePair> _transactionEvents = new List<global::alvirel.pb.Common.NameValuePair>();
    [global::ProtoBuf.ProtoMember(50, Name=@"transactionEvents", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::alvirel.pb.Common.NameValuePair> TransactionEvents
    {
      get { return _transactionEvents; }
    }

    /// <summary>
    /// Tag 51 sits between the name/value lists; the tag number, not where the member appears in
    /// the class, fixes its identity on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(51, IsRequired = false, Name=@"unresolvedCallInCallChain", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool UnresolvedCallInCallChain
    {
      get { return _unresolvedCallInCallChain ?? default(bool); }
      set { _unresolvedCallInCallChain = value; }
    }

    private readonly List<global::alvirel.pb.Common.NameValuePair> _dotnetProperty = new List<global::alvirel.pb.Common.NameValuePair>();
    [global::ProtoBuf.ProtoMember(52, Name=@"dotnetProperty", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::alvirel.pb.Common.NameValuePair> DotnetProperty
    {
      get { return _dotnetProperty; }
    }

    /// <summary>
    /// Stack traces are their own message type, separate from the name/value lists, and the list
    /// starts empty.
    /// </summary>
    private readonly List<StackTrace> _stackTraces = new List<StackTrace>();
    [global::ProtoBuf.ProtoMember(53, Name=@"stackTraces", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<StackTrace> StackTraces
    {
      get { return _stackTraces; }
    }

    /// <summary>
    /// Endpoint ids are a repeated long list, so a segment can carry any number of them, including
    /// none.
    /// </summary>
    private readonly List<long> _serviceEndPointIds = new List<long>();
    [global::ProtoBuf.ProtoMember(54, Name=@"serviceEndPointIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<long> ServiceEndPointIds
    {
      get { return _serviceEndPointIds; }
    }

    [global::ProtoBuf.ProtoMember(55, IsRequired = false, Name=@"endToEndLatency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long EndToEndLatency
    {
      // Unset latency reads as 0, the same as a measured latency of 0; check HasEndToEndLatency to
      // tell them apart.
      get { return _endToEndLatency ?? default(long); }
      set { _endToEndLatency = value; }
    }

    [global::ProtoBuf.ProtoMember(56, IsRequired = false, Name=@"endToEndUserExperience", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string EndToEndUserExperience
    {
      get { return _endToEndUserExperience ?? global::AlviRel.Agent.Interceptors.ic.r(1004335575, 2, null); }
      set { _endToEndUserExperience = value; }
    }

    /// <summary>
    /// XmlIgnore keeps the Has* flags out of XML serialization and Browsable(false) hides them from
    /// property grids; they are derived from the backing fields and hold no state of their own.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasId
    {
      // Tests the backing field rather than the Id property, since the property never returns
      // null.
      get { return _id != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasArchived
    {
      get { return _archived != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasRequestGuid
    {
      // Reads the field, so the ic.r fallback that the RequestGuid getter returns never makes this
      // report true.
      get { return _requestGUID != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasBusinessTransactionId
    {
      get { return _businessTransactionId != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasApplicationId
    {
      get { return _applicationId != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasApplicationComponentId
    {
      get { return _applicationComponentId != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasApplicationComponentNodeId
    {
      get { return _applicationComponentNodeId != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasAsync
    {
      get { return _async != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasThreadId
    {
      get { return _threadID != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasThreadName
    {
      get { return _threadName != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasLocalStartTime
    {
      get { return _localStartTime != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasServerStartTime
    {
      get { return _serverStartTime != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasFirstInChain
    {
      get { return _firstInChain != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasCallChain
    {
      get { return _callChain != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasLocalId
    {
      get { return _localID != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasErrorOccured
    {
      get { return _errorOccured != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasHasDeepDiveData
    {
      get { return _hasDeepDiveData != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasUserExperience
    {
      get { return _userExperience != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasTimeTakenInMilliSecs
    {
      get { return _timeTakenInMilliSecs != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasCpuTimeTakenInMilliSecs
    {
      get { return _cpuTimeTakenInMilliSecs != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasWarningThreshold
    {
      get { return _warningThreshold != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasCriticalThreshold
    {
      get { return _criticalThreshold != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasSummary
    {
      get { return _summary != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasErrorSummary
    {
      get { return _errorSummary != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasDiagnosticSessionGuid
    {
      get { return _diagnosticSessionGUID != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasDeepDivePolicy
    {
      get { return _deepDivePolicy != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasDelayedDeepDive
    {
      get { return _delayedDeepDive != null; }
      // Setting true when unset stores the current DelayedDeepDive value, which is false because
      // the field is null, so it marks the flag present as false. Setting false when present
      // clears it back to null. Any other combination does nothing. Trace: unset, then
      // HasDelayedDeepDive = true gives false and present; then DelayedDeepDive = true; then
      // HasDelayedDeepDive = true again does nothing, keeping true.
      set { if(value == (_delayedDeepDive==null)) _delayedDeepDive = value ? DelayedDeepDive : (bool?)null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasDelayedDeepDiveOffSet
    {
      get { return _delayedDeepDiveOffSet != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasStallDump
    {
      get { return _stallDump != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasSnapshotExitSequence
    {
      get { return _snapshotExitSequence != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasExitCallsDataTruncated
    {
      get { return _exitCallsDataTruncated != null; }
      // Same rule as HasDelayedDeepDive: true on an unset flag stores an explicit false, false on
      // a present flag resets it to unset, and a value already matching the current state leaves
      // the field untouched.
      set { if(value == (_exitCallsDataTruncated==null)) _exitCallsDataTruncated = value ? ExitCallsDataTruncated : (bool?)null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasExitCallsDataTruncationMessage
    {
      get { return _exitCallsDataTruncationMessage != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasUrl
    {
      get { return _URL != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasHttpSessionId
    {
      get { return _httpSessionID != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasSecurityId
    {
      get { return _securityID != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasUnresolvedCallInCallChain
    {
      get { return _unresolvedCallInCallChain != null; }
      // Same presence setter rule, applied to the unresolved-call flag; these three bools are the
      // only Has* properties here with a setter.
      set { if(value == (_unresolvedCallInCallChain==null)) _unresolvedCallInCallChain = value ? UnresolvedCallInCallChain : (bool?)null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasEndToEndLatency
    {
      // Reads the nullable field directly, so a latency explicitly set to 0 reports true.
      get { return _endToEndLatency != null; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasEndToEndUserExperience
    {
      get { return _endToEndUserExperience != null; }
    }
    /// <summary>
    /// Hands protobuf-net the extension storage by reference, so the library can create it in place
    /// when createIfMissing is true; while nothing has been stored and createIfMissing is false,
    /// the field stays null.
    /// </summary>
    IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
