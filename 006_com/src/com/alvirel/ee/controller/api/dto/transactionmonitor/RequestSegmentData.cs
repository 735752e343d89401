/*
 * Carries the data for one request segment of a transaction snapshot as a serializable object. It
 * is filled either field by field from a TransactionSnapshot by the second constructor, or through
 * the setters and the string-keyed setProperty dispatcher. setProperty routes each incoming
 * property by its type string, one of the public constants, either into a scalar field or onto the
 * end of a growable array. Each append builds a copy one element longer and replaces the array, so
 * an array a caller got from a getter earlier keeps its old contents. validate checks numeric
 * ranges and the exit calls, countProps totals the name/value entries, and equality and hashing
 * depend only on requestGUID and callChain.
 */
using System;
using System.Text;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{

	/// <summary>
	/// Container for snapshot data as gleaned from a snapshot object.
	/// </summary>
	public class RequestSegmentData : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
	private const long serialVersionUID = 1L;

	//Used to send error ids
	public const string ERROR_IDS = "Error IDs";
	//Used to send service endpoint ids
	public const string SEP_IDS = "SEP Ids";
	// Used to send stack traces
	public const string STACK_TRACES = "Stack Traces";
	// Used to send Error Details
	public const string ERROR_DETAIL = "Error Detail";
	//Used to send http parameters
	public const string HTTP_PARAMETER = "Http Parameter";
	// Used to send Business Data
	public const string BUSINESS_DATA = "Business Data";
	//Used to send http cookies
	public const string COOKIE = "Cookie";
	//Used to send Http Headers
	public const string HTTP_HEADER = "Http Header";
	// Used to send Session Keys
	public const string SESSION_KEY = "Session Key";
	// Used to send Response Headers
	public const string RESPONSE_HEADER = "Response Header";
	// Used to send Log Messages
	public const string LOG_MESSAGE = "Log Message";
	// Used to send Process Properties
	public const string PROCESS_PROPERTY = "Process Property";
	// Used to send Transaction Properties
	public const string TRANSACTION_PROPERTY = "Transaction Property";
	// Used to send Transaction Events
	public const string TRANSACTION_EVENT = "Transaction Event";
	// Used to send dotnet Properties
	public const string DOTNET_PROPS = "Dotnet Property";
	public const string DOTNET_SET = "isProtoBuf";
	/// <summary>
	/// Unlike the type constants above, this key and the others down to
	/// PARENT_SNAPSHOT_APPLICATION_ID have no branch in setProperty. Passing any of them as its
	/// type ends in the ArgumentException for an illegal property type.
	/// </summary>
	public const string EUM_REQUEST_GUID = "EUM Request GUID";
	public const String PROCESS_SNAPSHOT_GUIDS = "Process Snapshot GUIDs";
	public const string ASYNC_ACTIVTY = "Async Activity";
	public const String PARENT_SNAPSHOT_GUID = "Parent Snapshot GUID";

	public const string PARENT_SNAPSHOT_EXIT_GUID = "Parent Snapshot Exit GUID";

	public const string PARENT_SNAPSHOT_APPLICATION_ID = "Parent Snapshot Application Id";
	// Marks this segment as the end of a request.
	public const string END_SEGMENT = "End Segment";

	// Units are nanos.
	public const string THREAD_POOL_WAIT_TIME = "Thread Pool Wait Time";
	// The thread pool name.
	public const string THREAD_POOL_NAME = "Thread Pool Name";
		// End-to-end latency type which contains E2E latency and E2E user experience.
	public const string E2E_LATENCY_TYPE = "End To End Latency";


	private long id;
	private UserComment[] userComments;
	private bool archived;
	private String requestGUID;
	private long businessTransactionId;
	private long applicationId;
	private long applicationComponentId;
	private long applicationComponentNodeId;
	private bool async = false;
	private String threadID;
	private String threadName;
	private long localStartTime;
	private long serverStartTime;
	private bool firstInChain = false;
	private String callChain;
	private int localID;
	private bool errorOccured;
	private bool hasDeepDiveData;
	private string userExperience;
	/// <summary>
	/// validate accepts -1 here as the one negative value; any other negative makes it throw.
	/// </summary>
	private int timeTakenInMilliSecs;
	private long cpuTimeTakenInMilliSecs;
	private String warningThreshold;
	private String criticalThreshold;
	private string summary;
	private string errorSummary;
	private string diagnosticSessionGUID;

	private string deepDivePolicy;
	private bool delayedDeepDive;
	private int delayedDeepDiveOffSet;
	/// <summary>
	/// Taken as-is from the snapshot by the second constructor; no method here reads into it.
	/// </summary>
	private TransactionSnapshotData snapshotData;
	private string stallDump;
	private String snapshotExitSequence;

	/// <summary>
	/// validate loops over this array with no null check, so it must be non-null before validate
	/// runs. The snapshot constructor substitutes an empty array for null, but the parameterless
	/// constructor leaves it null.
	/// </summary>
	private SnapshotExitCall[] snapshotExitCalls;
	private bool exitCallsDataTruncated;
	private string exitCallsDataTruncationMessage;
	private String URL;
	private String httpSessionID;
	private String securityID;
	/// <summary>
	/// Starts empty rather than null, so the first ERROR_IDS property grows it from length 0 to 1.
	/// </summary>
	private long[] errorIDs = new long[0];
	/// <summary>
	/// The name/value arrays start as NameValuePair.EMPTY_NAME_VALUE_PAIR_ARRAY rather than null,
	/// so countProps and the append helper see length 0 on a fresh object.
	/// </summary>
	private NameValuePair[] errorDetails = NameValuePair.EMPTY_NAME_VALUE_PAIR_ARRAY;
	private NameValuePair[] httpParameters = NameValuePair.EMPTY_NAME_VALUE_PAIR_ARRAY;
	private NameValuePair[] businessData = NameValuePair.EMPTY_NAME_VALUE_PAIR_ARRAY;
	private NameValuePair[] cookies = NameValuePair.EMPTY_NAME_VALUE_PAIR_ARRAY;
	private NameValuePair[] httpHeaders = NameValuePair.EMPTY_NAME_VALUE_PAIR_ARRAY;
	private NameValuePair[] sessionKeys = NameValuePair.EMPTY_NAME_VALUE_PAIR_ARRAY;
	private NameValuePair[] responseHeaders = NameValuePair.EMPTY_NAME_VALUE_PAIR_ARRAY;
	private NameValuePair[] logMessages = NameValuePair.EMPTY_NAME_VALUE_PAIR_ARRAY;
	private NameValuePair[] transactionProperties = NameValuePair.EMPTY_NAME_VALUE_PAIR_ARRAY;
	private NameValuePair[] transactionEvents = NameValuePair.EMPTY_NAME_VALUE_PAIR_ARRAY;
	private bool unresolvedCallInCallChain;
	private NameValuePair[] dotnetProperty = NameValuePair.EMPTY_NAME_VALUE_PAIR_ARRAY;
	/// <summary>
	/// Starts null; addStackTrace treats null as an empty array before appending.
	/// </summary>
	private StackTrace[] stackTraces;

	// list of service endpoint ids.
	private long[] serviceEndPointIds;
	/// <summary>
	/// Sentinel kept in endToEndLatency until an E2E_LATENCY_TYPE property or setEndToEndLatency
	/// supplies a real value.
	/// </summary>
	public const long NO_E2E_LATENCY_DATA_AVAILABLE = -1L;
	// End to end latency
	private long endToEndLatency = NO_E2E_LATENCY_DATA_AVAILABLE;
	// End to end User Experience bucket.
	private String endToEndUserExperience;
	// Snapshot total wait time.
	private long totalWaitTime;
	// Snapshot total block time.
	private long totalBlockTime;

	/// <summary>
	/// Only the getter and setter touch this field; the constructor and setProperty never set it.
	/// </summary>
	private String asyncActivity;

	// Thread pool wait time - if this is an asynchronous task running in the context of a thread pool name.
	private long threadPoolWaitTime;
	// Thread pool name - if this is an asynchronous task running in the context of a thread pool name.
	private String threadPoolName;

	/// <summary>
	/// Set through setProperty when a Transaction Property arrives under the name END_SEGMENT.
	/// </summary>
	private bool endSegment;

	/// <summary>
	/// Leaves userExperience and snapshotExitCalls null, so both must be set before validate.
	/// validate rejects a null userExperience, and its loop over the exit calls fails on a null
	/// array.
	/// </summary>
	public RequestSegmentData()
	{

	}

	/// <summary>
	/// Copies what the snapshot offers. Fields with no counterpart there keep their initial values:
	/// applicationId, thread ID and name, URL, HTTP session, security ID, thresholds, and the HTTP,
	/// cookie, header, business, log and event arrays. So those strings stay null and those arrays
	/// stay empty.
	/// </summary>
	public RequestSegmentData(TransactionSnapshot snapshot)
	{
	  this.id = snapshot.getId();
	  this.applicationComponentId = snapshot.getApplicationComponentId();
	  this.applicationComponentNodeId = snapshot.getApplicationNodeId();
	  this.businessTransactionId = snapshot.getBusinessTransactionId();
	  this.callChain = snapshot.getCallChain();
	  this.cpuTimeTakenInMilliSecs = snapshot.getTimeTakenInMilliSecs();
	  this.deepDivePolicy = snapshot.getPolicy();
	  this.delayedDeepDive = snapshot.isDelayedSnapshot();
	  this.delayedDeepDiveOffSet = snapshot.getOffsetFromStart();
	  this.diagnosticSessionGUID = snapshot.getSessionGuid();
	  // Wraps the error detail in a single pair named "Error" whatever the snapshot returns. After
	  // this constructor errorDetails therefore holds exactly one entry and contributes 1 to
	  // countProps.
	  this.errorDetails = new NameValuePair[] { new NameValuePair("Error", snapshot.getErrorDetail()) };
	  this.errorOccured = snapshot.isErrorOccured();
		this.exitCallsDataTruncated = snapshot.isExitCallsDataTruncated();
	  this.exitCallsDataTruncationMessage = snapshot.getExitCallsDataTruncationMessage();
	  this.firstInChain = snapshot.isFirstInChain();
	  this.localID = snapshot.getLocalID();
	  // localStartTime and serverStartTime both read snapshot.getStartTime(), so the two are equal
	  // right after construction.
	  this.localStartTime = snapshot.getStartTime();
	  this.requestGUID = snapshot.getSnapshotGuid();
	  this.serverStartTime = snapshot.getStartTime();
	  this.snapshotData = snapshot.getData();
	  this.snapshotExitCalls = snapshot.getSnapshotExitCalls();
	  // A null list from the snapshot becomes an empty array, so validate's loop runs zero times
	  // instead of failing on null.
	  if (this.snapshotExitCalls == null)
	  {
		this.snapshotExitCalls = new SnapshotExitCall[0];
	  }
	  this.snapshotExitSequence = snapshot.getSnapshotExitSequence();
	  this.summary = snapshot.getReason();
	  this.timeTakenInMilliSecs = snapshot.getTimeTakenInMilliSecs();
	  // Stored as returned, possibly null; countProps skips a null array, and the append helper
	  // treats it as empty.
	  this.transactionProperties = snapshot.getTransactionProperties();
	  // A delayed snapshot is labelled with the name for RequestUserExperience.SLOW, any other
	  // with the name for NORMAL. Either way userExperience is non-null afterwards and passes
	  // validate's null check.
	  if (snapshot.isDelayedSnapshot())
	  {
		this.userExperience = EnumHelper.getNameForEnumConstant(1, RequestUserExperience.SLOW);
	  }
	  else
	  {
		this.userExperience = EnumHelper.getNameForEnumConstant(0, RequestUserExperience.NORMAL);
	  }
	  // Forced to true for every snapshot-built segment, whatever the snapshot holds.
	  this.hasDeepDiveData = true;
	  // Repeats the field's initial sentinel of -1, so a snapshot-built segment reports no
	  // end-to-end latency until setProperty or the setter replaces it.
	  endToEndLatency = NO_E2E_LATENCY_DATA_AVAILABLE;
	}

	/// <returns> the endToEndLatency </returns>
	public virtual long getEndToEndLatency()
	{
	  return endToEndLatency;
	}

	/// <param name="endToEndLatency"> the endToEndLatency to set </param>
	public virtual void setEndToEndLatency(long endToEndLatency)
	{
		// Accepts any value, including NO_E2E_LATENCY_DATA_AVAILABLE to put back the no-data
		// state.
		this.endToEndLatency = endToEndLatency;
	}

	/// <returns> the endToEndUserExperience </returns>
	public virtual String getEndToEndUserExperience()
	{
	  return endToEndUserExperience;
	}

	/// <param name="endToEndUserExperience"> the endToEndUserExperience to set </param>
	public virtual void setEndToEndUserExperience(String endToEndUserExperience)
	{
		this.endToEndUserExperience = endToEndUserExperience;
	}

	public virtual bool isArchived()
	{
	  return archived;
	}

	public virtual void setArchived(bool archived)
	{
		this.archived = archived;
	}

	public virtual UserComment[] getUserComments()
	{
	  return userComments;
	}

	public virtual void setUserComments(UserComment[] userComments)
	{
		this.userComments = userComments;
	}
	public virtual String getRequestGUID()
	{
		return requestGUID;
	}

	public virtual void setRequestGUID(String requestGUID)
	{
		this.requestGUID = requestGUID;
	}

	public virtual long getId()
	{
		return id;
	}

	public virtual void setId(long id)
	{
		this.id = id;
	}

	public virtual long getBusinessTransactionId()
	{
		return businessTransactionId;
	}

	public virtual void setBusinessTransactionId(long businessTranactionId)
	{
		this.businessTransactionId = businessTranactionId;
	}

	public virtual long getApplicationComponentId()
	{
		return applicationComponentId;
	}

	public virtual void setApplicationComponentId(long applicationComponentId)
	{
		this.applicationComponentId = applicationComponentId;
	}

	public virtual long getApplicationId()
	{
		return applicationId;
	}

	public virtual void setApplicationId(long applicationId)
	{
		this.applicationId = applicationId;
	}

	public virtual long getApplicationComponentNodeId()
	{
		return applicationComponentNodeId;
	}

	public virtual void setApplicationComponentNodeId(long applicationComponentNodeId)
	{
		this.applicationComponentNodeId = applicationComponentNodeId;
	}

	public virtual bool isAsync()
	{
		return async;
	}

	public virtual void setAsync(bool async)
	{
		this.async = async;
	}

	public virtual String getThreadID()
	{
		return threadID;
	}

	public virtual void setThreadID(String threadID)
	{
		this.threadID = threadID;
	}

	public virtual long getServerStartTime()
	{
		return serverStartTime;
	}

	public virtual void setServerStartTime(long serverStartTime)
	{
		this.serverStartTime = serverStartTime;
	}

	public virtual long getLocalStartTime()
	{
		return localStartTime;
	}

	public virtual void setLocalStartTime(long localStartTime)
	{
		// validate rejects a negative value stored here.
		this.localStartTime = localStartTime;
	}

	public virtual bool isFirstInChain()
	{
		return firstInChain;
	}

	public virtual void setFirstInChain(bool firstInChain)
	{
		this.firstInChain = firstInChain;
	}

	public virtual String getCallChain()
	{
		return callChain;
	}

	public virtual void setCallChain(String callChain)
	{
		this.callChain = callChain;
	}

	public virtual int getLocalID()
	{
		return localID;
	}

	public virtual void setLocalID(int localID)
	{
		this.localID = localID;
	}

	public virtual bool isErrorOccured()
	{
		return errorOccured;
	}

	public virtual void setErrorOccured(bool errorOccured)
	{
		this.errorOccured = errorOccured;
	}

	public virtual bool isHasDeepDiveData()
	{
		return hasDeepDiveData;
	}

	public virtual void setHasDeepDiveData(bool hasDeepDiveData)
	{
		this.hasDeepDiveData = hasDeepDiveData;
	}

	public virtual string getUserExperience()
	{
		return userExperience;
	}

	public virtual void setUserExperience(string userExperience)
	{
		// null is accepted here, but validate then throws "User experience is not set".
		this.userExperience = userExperience;
	}

	public virtual int getTimeTakenInMilliSecs()
	{
		return timeTakenInMilliSecs;
	}

	public virtual void setTimeTakenInMilliSecs(int timeTakenInMilliSecs)
	{
		// validate lets -1 through and throws for any other negative value set here.
		this.timeTakenInMilliSecs = timeTakenInMilliSecs;
	}

	public virtual String getWarningThreshold()
	{

		return warningThreshold;
	}

	public virtual void setWarningThreshold(String warningThreshold)
	{
		this.warningThreshold = warningThreshold;
	}

	public virtual String getCriticalThreshold()
	{

		return criticalThreshold;
	}

	public virtual void setCriticalThreshold(String criticalThreshold)
	{
		this.criticalThreshold = criticalThreshold;
	}

	public virtual string getSummary()
	{
		return summary;
	}

	public virtual void setSummary(string summary)
	{
		this.summary = summary;
	}

	public virtual string getErrorSummary()
	{
		return errorSummary;
	}

	public virtual void setErrorSummary(string errorSummary)
	{
		this.errorSummary = errorSummary;
	}

	public virtual string getDiagnosticSessionGUID()
	{
		return this.diagnosticSessionGUID;
	}

	public virtual void setDiagnosticSessionGUID(string sessionGUID)
	{
	  this.diagnosticSessionGUID = sessionGUID;
	}

	public virtual string getDeepDivePolicy()
	{
		return deepDivePolicy;
	}

	public virtual void setDeepDivePolicy(string deepDivePolicy)
	{
		this.deepDivePolicy = deepDivePolicy;
	}

	public virtual bool isDelayedDeepDive()
	{
		return delayedDeepDive;
	}

	public virtual void setDelayedDeepDive(bool delayedDeepDive)
	{
		this.delayedDeepDive = delayedDeepDive;
	}

	public virtual int getDelayedDeepDiveOffSet()
	{
		return delayedDeepDiveOffSet;
	}

	public virtual void setDelayedDeepDiveOffSet(int delayedDeepDiveOffSet)
	{
		// validate throws if the offset set here is negative.
		this.delayedDeepDiveOffSet = delayedDeepDiveOffSet;
	}

	public virtual TransactionSnapshotData getSnapshotData()
	{
		return snapshotData;
	}

	public virtual void setSnapshotData(TransactionSnapshotData snapshotData)
	{
		this.snapshotData = snapshotData;
	}

	public virtual String getStallDump()
	{
		return stallDump;
	}

	public virtual void setStallDump(String stallDump)
	{
		this.stallDump = stallDump;
	}

	public virtual NameValuePair[] getErrorDetails()
	{
		// Arrays are reference types, so writing into the returned array changes this object's
		// data until the next append replaces the array.
		return errorDetails;
	}

	public virtual void setErrorDetails(NameValuePair[] errorDetails)
	{
		this.errorDetails = errorDetails;
	}

	public virtual String getSnapshotExitSequence()
	{
		return snapshotExitSequence;
	}

	public virtual void setSnapshotExitSequence(String snapshotExitSequence)
	{
		this.snapshotExitSequence = snapshotExitSequence;
	}

	public virtual SnapshotExitCall[] getSnapshotExitCalls()
	{
		return snapshotExitCalls;
	}

	public virtual void setSnapshotExitCalls(SnapshotExitCall[] snapshotExitCalls)
	{
		// Passing null here makes validate's loop over the exit calls fail with a
		// NullReferenceException.
		this.snapshotExitCalls = snapshotExitCalls;
	}
	public virtual bool isExitCallsDataTruncated()
	{
	  return exitCallsDataTruncated;
	}

	public virtual void setExitCallsDataTruncated(bool exitCallsDataTruncated)
	{
	  this.exitCallsDataTruncated = exitCallsDataTruncated;
	}

	public virtual string getExitCallsDataTruncationMessage()
	{
	  return exitCallsDataTruncationMessage;
	}

	public virtual void setExitCallsDataTruncationMessage(string exitCallsDataTruncationMessage)
	{
	  this.exitCallsDataTruncationMessage = exitCallsDataTruncationMessage;
	}

	public virtual String getURL()
	{
		return URL;
	}

	public virtual void setURL(String URL)
	{
		this.URL = URL;
	}

	public virtual String getHttpSessionID()
	{
		return httpSessionID;
	}

	public virtual void setHttpSessionID(String sessionID)
	{
		httpSessionID = sessionID;
	}

	public virtual String getSecurityID()
	{
		return securityID;
	}

	public virtual void setSecurityID(String securityID)
	{
		this.securityID = securityID;
	}

	public virtual NameValuePair[] getHttpParameters()
	{
		return httpParameters;
	}

	public virtual void setHttpParameters(NameValuePair[] httpParameters)
	{
		this.httpParameters = httpParameters;
	}

	public virtual NameValuePair[] getBusinessData()
	{
		return businessData;
	}

	public virtual void setBusinessData(NameValuePair[] businessData)
	{
		this.businessData = businessData;
	}

	public virtual NameValuePair[] getCookies()
	{
		return cookies;
	}

	public virtual void setCookies(NameValuePair[] cookies)
	{
		this.cookies = cookies;
	}

	public virtual NameValuePair[] getHttpHeaders()
	{
		return httpHeaders;
	}

	public virtual void setHttpHeaders(NameValuePair[] httpHeaders)
	{
		this.httpHeaders = httpHeaders;
	}

	public virtual NameValuePair[] getSessionKeys()
	{
		return sessionKeys;
	}

	public virtual void setSessionKeys(NameValuePair[] sessionKeys)
	{
		this.sessionKeys = sessionKeys;
	}

	public virtual NameValuePair[] getResponseHeaders()
	{
		return responseHeaders;
	}

	public virtual void setResponseHeaders(NameValuePair[] responseHeaders)
	{
		this.responseHeaders = responseHeaders;
	}

	public virtual NameValuePair[] getLogMessages()
	{
		return logMessages;
	}

	public virtual void setLogMessages(NameValuePair[] logMessages)
	{
		this.logMessages = logMessages;
	}

	public virtual NameValuePair[] getTransactionProperties()
	{
		return transactionProperties;
	}

	public virtual void setTransactionProperties(NameValuePair[] transactionProperties)
	{
		this.transactionProperties = transactionProperties;
	}

	public virtual NameValuePair[] getTransactionEvents()
	{
		return transactionEvents;
	}

	public virtual void setTransactionEvents(NameValuePair[] transactionEvents)
	{
		this.transactionEvents = transactionEvents;
	}

	public virtual long getCpuTimeTakenInMilliSecs()
	{
		return cpuTimeTakenInMilliSecs;
	}

	public virtual void setCpuTimeTakenInMilliSecs(long cpuTimeTakenInMilliSecs)
	{
		// validate throws if this is negative.
		this.cpuTimeTakenInMilliSecs = cpuTimeTakenInMilliSecs;
	}

	public virtual long[] getErrorIDs()
	{
		return errorIDs;
	}

	public virtual void setErrorIDs(long[] errorIDs)
	{
		// null is accepted; the ERROR_IDS branch of setProperty treats null as empty before
		// appending.
		this.errorIDs = errorIDs;
	}

	/// <summary>
	/// Checks the fields in a fixed order and throws ArgumentException at the first violation, so
	/// only that one is reported. It changes no state and returns normally when every check passes.
	/// </summary>
	public virtual void validate()
	{
	  // -1 is the one negative value let through: -1 passes, -2 throws.
	  if (this.timeTakenInMilliSecs < 0 && timeTakenInMilliSecs != -1)
	  {
		throw new ArgumentException("Negative value for 'timeTakenInMillis' for Request Data ");
	  }
	  if (this.localStartTime < 0)
	  {
		throw new ArgumentException("Negative value for 'localstarttime' for Reqest Data");
	  }
	  if (this.delayedDeepDiveOffSet < 0)
	  {
		throw new ArgumentException("Negative value for 'DelayedDeepDiveOffset' for Request Data");
	  }
	  if (this.cpuTimeTakenInMilliSecs < 0)
	  {
		throw new ArgumentException("Negative value for 'CpuTimeTakenInMilliSecs' for Request Data");
	  }
	  if (this.userExperience == null)
	  {
		throw new ArgumentException("User experience is not set");
	  }

	  // Each exit call gets the same -1 exception for time taken, and its error count must not be
	  // negative. Iterating needs snapshotExitCalls to be non-null.
	  foreach (SnapshotExitCall exitCall in this.snapshotExitCalls)
	  {
		int timeTakenInMillis = exitCall.getTimeTakenInMillis();
		if (timeTakenInMillis < 0 && timeTakenInMillis != -1)
		{
		  throw new ArgumentException("Negative value for 'timeTakenInMillis' for Snapshot exit call");
		}
		if (exitCall.getErrorCount() < 0)
		{
		  throw new ArgumentException("Negative value for 'ErrorCount' for Snapshot exit call");
		}
	  }
	}
	/// <summary>
	/// Sums the lengths of the eleven name/value arrays, skipping any that are null. Error IDs,
	/// service endpoint IDs and stack traces are not counted. Neither are the thread pool and end
	/// segment values, which setProperty keeps in their own fields. Example: errorDetails with 1
	/// pair, httpHeaders with 3 and null cookies give 1 + 3 = 4.
	/// </summary>
	public virtual int countProps()
	{
	  int sz = 0;
	  if (this.errorDetails != null)
	  {
		sz += this.errorDetails.Length;
	  }
	  if (this.httpParameters != null)
	  {
		sz += this.httpParameters.Length;
	  }
	  if (this.businessData != null)
	  {
		sz += this.businessData.Length;
	  }
	  if (this.cookies != null)
	  {
		sz += this.cookies.Length;
	  }
	  if (this.httpHeaders != null)
	  {
		sz += this.httpHeaders.Length;
	  }
	  if (this.sessionKeys != null)
	  {
		sz += this.sessionKeys.Length;
	  }
	  if (this.responseHeaders != null)
	  {
		sz += this.responseHeaders.Length;
	  }
	  if (this.logMessages != null)
	  {
		sz += this.logMessages.Length;
	  }
	  if (this.transactionProperties != null)
	  {
		sz += this.transactionProperties.Length;
	  }
	  if (this.transactionEvents != null)
	  {
		sz += this.transactionEvents.Length;
	  }
	  if (this.dotnetProperty != null)
	  {
		sz += this.dotnetProperty.Length;
	  }
	  return sz;
	}

	public virtual bool isUnresolvedCallInCallChain()
	{
	  return unresolvedCallInCallChain;
	}

	public virtual void setUnresolvedCallInCallChain(bool unresolvedCallInCallChain)
	{
		this.unresolvedCallInCallChain = unresolvedCallInCallChain;
	}

	public virtual String getThreadName()
	{
		return threadName;
	}

	public virtual void setThreadName(String threadName)
	{
		this.threadName = threadName;
	}

	public virtual NameValuePair[] getDotnetProperty()
	{
	  return dotnetProperty;
	}

	public virtual void setDotnetProperty(NameValuePair[] dotnetProperty)
	{
	  this.dotnetProperty = dotnetProperty;
	}


	/// <summary>
	/// Matches type by exact, case-sensitive string equality against the constants above. numProp
	/// feeds only ERROR_IDS, SEP_IDS, STACK_TRACES and E2E_LATENCY_TYPE. strProp feeds only
	/// E2E_LATENCY_TYPE. name and value feed the name/value branches.
	/// </summary>
	public virtual void setProperty(String type, String name, String value, long numProp, String strProp)
	{
	  // A null type is silently ignored, whereas a non-null type with no matching branch throws at
	  // the end.
	  if (type == null)
	  {
		return;
	  }
	  if (type.Equals(ERROR_DETAIL))
	  {
		// Each name/value branch reads the current array, hands it to the private overload and
		// stores the longer copy it returns. Duplicates are not merged, so setting the same name
		// twice yields two pairs.
		this.setErrorDetails(this.setProperty(getErrorDetails(), name, value));
	  }
	  else if (type.Equals(ERROR_IDS))
	  {
		// Copies the old IDs into an array one longer and puts numProp last. Example: [5, 7] with
		// numProp 9 becomes [5, 7, 9].
		long[] newErrorIDs = this.getErrorIDs();
		if (newErrorIDs == null)
		{
		  newErrorIDs = new long[0];
		}
		long[] resValue = new long[newErrorIDs.Length + 1];
		int i = 0;
		for (; i < newErrorIDs.Length; i++)
		{
		  resValue[i] = newErrorIDs[i];
		}
		resValue[i] = numProp;
		this.setErrorIDs(resValue);
	  }
	  else if (type.Equals(SEP_IDS))
	  {
		// collect SEP ids.
		long[] oldSepIds = this.getServiceEndPointIds();
		long[] newSepIds;
		// With no IDs yet, the result is just [numProp]. Otherwise Array.Copy fills a one-longer
		// array: [3] with numProp 8 becomes [3, 8].
		if (oldSepIds == null)
		{
		  newSepIds = new long[] {numProp};
		}
		else
		{
		  newSepIds = new long[oldSepIds.Length + 1];
		  Array.Copy(oldSepIds, 0, newSepIds, 0, oldSepIds.Length);
		  newSepIds[oldSepIds.Length] = numProp;
		}
		this.setServiceEndPointIds(newSepIds);
	  }
	  else if (type.Equals(HTTP_PARAMETER))
	  {
		this.setHttpParameters(this.setProperty(getHttpParameters(), name, value));
	  }
	  else if (type.Equals(BUSINESS_DATA))
	  {
		this.setBusinessData(this.setProperty(getBusinessData(), name, value));
	  }
	  else if (type.Equals(COOKIE))
	  {
		this.setCookies(this.setProperty(getCookies(), name, value));
	  }
	  else if (type.Equals(HTTP_HEADER))
	  {
		this.setHttpHeaders(this.setProperty(getHttpHeaders(), name, value));
	  }
	  else if (type.Equals(SESSION_KEY))
	  {
		this.setSessionKeys(this.setProperty(getSessionKeys(), name, value));
	  }
	  else if (type.Equals(RESPONSE_HEADER))
	  {
		this.setResponseHeaders(this.setProperty(getResponseHeaders(), name, value));
	  }
	  else if (type.Equals(LOG_MESSAGE))
	  {
		this.setLogMessages(this.setProperty(getLogMessages(), name, value));
	  }
	  else if (type.Equals(TRANSACTION_PROPERTY))
	  {
		// name is dereferenced here, so a null name with this type throws NullReferenceException.
		// Three reserved names go to dedicated fields and are never appended to
		// transactionProperties, so countProps does not see them.
		if (name.Equals(THREAD_POOL_NAME))
		{
		  this.setThreadPoolName(value);
		}
		else if (name.Equals(THREAD_POOL_WAIT_TIME))
		{
		  // The value string is parsed with StringOperations.safeParseLong, passing 0 as its
		  // second argument. Per THREAD_POOL_WAIT_TIME the unit is nanoseconds.
		  this.setThreadPoolWaitTime(StringOperations.safeParseLong(value, 0));
		}
		else if (name.Equals(END_SEGMENT))
		{
		  // The string is turned into the flag by StringOperations.parseBooleanStr.
		  this.setEndSegment(StringOperations.parseBooleanStr(value));
		}
		else
		{
		  this.setTransactionProperties(this.setProperty(getTransactionProperties(), name, value));
		}
	  }
	  else if (type.Equals(TRANSACTION_EVENT))
	  {
		this.setTransactionEvents(this.setProperty(getTransactionEvents(), name, value));
	  }
	  else if (type.Equals(DOTNET_PROPS))
	  {
		this.setDotnetProperty(this.setProperty(getDotnetProperty(), name, value));
	  }
	  else if (type.Equals(STACK_TRACES))
	  {
		// Builds a new StackTrace carrying numProp as its diagnostic data ID and value as its
		// message; name is not used. The trace is then appended to stackTraces.
		StackTrace newStackTrace = new StackTrace();
		newStackTrace.setApplicationDiagnosticDataId(numProp);
		newStackTrace.setExceptionMessage(value);
		this.addStackTrace(newStackTrace);
	  }
	  else if (type.Equals(E2E_LATENCY_TYPE))
	  {
		// Overwrites rather than appends, so with repeated E2E properties the last call wins for
		// both latency and experience.
		this.setEndToEndLatency(numProp);
		this.setEndToEndUserExperience(strProp);
	  }
	  else
	  {
		// Reached by any unmatched type, including the constants that have no branch above.
		throw new ArgumentException("Illegal property type for Request Object: " + type);
	  }
	}

	/// <summary>
	/// Uses the same grow-by-copy pattern as the ERROR_IDS branch: a null array counts as empty,
	/// and the new trace lands in the last slot.
	/// </summary>
	private void addStackTrace(StackTrace trace)
	{
	  StackTrace[] currStacks = this.getStackTraces();
	  if (currStacks == null)
	  {
		  currStacks = new StackTrace[0];
	  }
	  StackTrace[] newStacks = new StackTrace[currStacks.Length + 1];
	  int i = 0;
	  for (; i < currStacks.Length; i++)
	  {
		newStacks[i] = currStacks[i];
	  }
	  newStacks[i] = trace;
	  this.setStackTraces(newStacks);
	}

	/// <summary>
	/// Leaves both the fields and the input array untouched; the caller must store the returned
	/// copy. Example: [a=1] with name b and value 2 returns [a=1, b=2].
	/// </summary>
	private NameValuePair[] setProperty(NameValuePair[] pair, String name, String value)
	{

		if (pair == null)
		{
		  pair = new NameValuePair[0];
		}
		NameValuePair[] newPair = new NameValuePair[pair.Length + 1];
		int i = 0;
		for (; i < pair.Length; i++)
		{
		  newPair[i] = pair[i];
		}
		newPair[i] = new NameValuePair(name, value);

		return newPair;
	}

	public virtual StackTrace[] getStackTraces()
	{
	  return stackTraces;
	}

	public virtual void setStackTraces(StackTrace[] stacktraces)
	{
		this.stackTraces = stacktraces;
	}

	public virtual long[] getServiceEndPointIds()
	{
	return serviceEndPointIds;
	}

	public virtual void setServiceEndPointIds(long[] serviceEndPointIds)
	{
		this.serviceEndPointIds = serviceEndPointIds;
	}

	/// <summary>
	/// Line breaks split the text into three groups, each later group starting with ", ". Exit
	/// calls and service endpoint IDs appear only when non-null. The name/value arrays, URL,
	/// session and security IDs are not printed.
	/// </summary>
	public override String ToString()
	{
	  StringBuilder builder = new StringBuilder();
	  builder.Append("RequestSegmentData");
	  builder.Append("{id=").Append(id);
	  builder.Append(", requestGUID='").Append(requestGUID).Append('\'');
	  builder.Append(", businessTransactionId=").Append(businessTransactionId);
	  builder.Append(", applicationId=").Append(applicationId);
	  builder.Append(", applicationComponentId=").Append(applicationComponentId);
	  builder.Append(", applicationComponentNodeId=").Append(applicationComponentNodeId);
	  builder.Append('\n');
	  builder.Append(", async=").Append(async);
	  builder.Append(", threadID='").Append(threadID).Append('\'');
	  builder.Append(", threadName='").Append(threadName).Append('\'');
	  builder.Append(", localStartTime=").Append(localStartTime);
	  builder.Append(", serverStartTime=").Append(serverStartTime);
	  builder.Append(", firstInChain=").Append(firstInChain);
	  builder.Append(", callChain='").Append(callChain).Append('\'');
	  builder.Append(", snapshotExitSequence='").Append(snapshotExitSequence).Append('\'');
	  if (snapshotExitCalls != null)
	  {
		builder.Append(", snapshotExitCalls='").Append(CollectionHelper.collectionToString(CollectionHelper.asList(snapshotExitCalls))).Append('\'');
	  }
	  builder.Append(", localID=").Append(localID);
	  builder.Append('\n');
	  builder.Append(", errorOccured=").Append(errorOccured);
	  builder.Append(", hasDeepDiveData=").Append(hasDeepDiveData);
	  builder.Append(", userExperience='").Append(userExperience).Append('\'');
	  builder.Append(", e2eUserExperience='").Append(endToEndUserExperience).Append('\'');
	  builder.Append(", timeTakenInMilliSecs=").Append(timeTakenInMilliSecs);
	  builder.Append(", e2eLatency=").Append(endToEndLatency);
	  builder.Append(", cpuTimeTakenInMilliSecs=").Append(cpuTimeTakenInMilliSecs);
	  builder.Append(", warningThreshold='").Append(warningThreshold).Append('\'');
	  builder.Append(", criticalThreshold='").Append(criticalThreshold).Append('\'');
	  builder.Append(", threadPoolWaitTime='").Append(threadPoolWaitTime).Append('\'');
	  builder.Append(", threadPoolName='").Append(threadPoolName).Append('\'');
	  builder.Append(", endSegment='").Append(endSegment).Append('\'');
	  if (serviceEndPointIds != null)
	  {
		builder.Append(", serviceEndPointIds='").Append(CollectionHelper.collectionToString(CollectionHelper.asList(serviceEndPointIds))).Append('\'');
	  }
	  builder.Append('\n');
	  builder.Append('}');
	  return builder.ToString();
	}

	/// <summary>
	/// Two segments are equal only if their runtime types match exactly, so a subclass instance
	/// never equals a base instance. Beyond that, only callChain and requestGUID are compared.
	/// </summary>
	public override bool Equals(Object o)
	{
	  if (this == o)
	  {
		return true;
	  }
	  if (o == null || GetType() != o.GetType())
	  {
		return false;
	  }

	  RequestSegmentData that = (RequestSegmentData)o;

	  // Two nulls count as equal; a null against a non-null value does not.
	  if (callChain != null ? !callChain.Equals(that.callChain) : that.callChain != null)
	  {
		return false;
	  }
	  if (requestGUID != null ? !requestGUID.Equals(that.requestGUID) : that.requestGUID != null)
	  {
		return false;
	  }

	  return true;
	}

	public override int GetHashCode()
	{
	  // Combines the same two fields that Equals compares, so equal segments hash alike. A null
	  // field contributes 0: with both null the result is 31 * 0 + 0 = 0.
	  int result = requestGUID != null ? requestGUID.GetHashCode() : 0;
	  result = 31 * result + (callChain != null ? callChain.GetHashCode() : 0);
	  return result;
	}

		/// <summary>
		/// Get the total wait time of this request segment.
		/// 
		/// @return total wait time
		/// </summary>
	  public virtual long getTotalWaitTime()
	  {
	// Filled only through setTotalWaitTime; neither constructor nor setProperty sets it.
	return totalWaitTime;
	  }

	  /// <summary>
	  /// Set the total wait time of this request segment.
	  /// 
	  /// @param totalWaitTime
	  /// </summary>
	  public virtual void setTotalWaitTime(long totalWaitTime)
	  {
		this.totalWaitTime = totalWaitTime;
	  }

	  /// <summary>
	  /// Get the total block time of this request segment
	  /// 
	  /// @return totalBlockTime
	  /// </summary>
	  public virtual long getTotalBlockTime()
	  {
	// Like the wait time, this is set only through its setter.
	return totalBlockTime;
	  }

	  /// <summary>
	  /// Set the total block time of this request segment
	  /// 
	  /// @param totalBlockTime
	  /// </summary>
	  public virtual void setTotalBlockTime(long totalBlockTime)
	  {
		this.totalBlockTime = totalBlockTime;
	  }
	  /// <returns> the asyncActivity </returns>
	  public virtual String getAsyncActivity()
	  {
		return asyncActivity;
	  }

	  /// <param name="asyncActivity"> the asyncActivity to set </param>
	  public virtual void setAsyncActivity(String asyncActivity)
	  {
		this.asyncActivity = asyncActivity;
	  }

	  /// <summary>
	  /// Returns the threadPoolWaitTime in nanos
	  /// 
	  /// @return
	  /// </summary>
	  public virtual long getThreadPoolWaitTime()
	  {
		// Filled by setProperty from a Transaction Property named THREAD_POOL_WAIT_TIME, or
		// directly through the setter.
		return threadPoolWaitTime;
	  }

	  /// <summary>
	  /// Sets the thread pool wait time in nanos
	  /// 
	  /// @param threadPoolWaitTime
	  /// </summary>
	  public virtual void setThreadPoolWaitTime(long threadPoolWaitTime)
	  {
		this.threadPoolWaitTime = threadPoolWaitTime;
	  }

	  /// <returns> the name of the thread pool </returns>
	  public virtual String getThreadPoolName()
	  {
		return threadPoolName;
	  }

	  /// <param name="threadPoolName"> set the thread pool name. </param>
	  public virtual void setThreadPoolName(String threadPoolName)
	  {
		this.threadPoolName = threadPoolName;
	  }

	  /// <returns> the endSegment </returns>
	  public virtual bool isEndSegment()
	  {
		return endSegment;
	  }

	  /// <param name="endSegment"> the endSegment to set </param>
	  public virtual void setEndSegment(bool endSegment)
	  {
		this.endSegment = endSegment;
	  }
	}
}
