/*
 * Describes one exit call, or several equal calls merged into one, and accumulates them. The total
 * time, the count and the error count grow through the add and increment methods, while min and
 * max track single samples. The copy constructor shares arrays and lists with its source. Bind
 * variables, nested async calls and result-set totals are appended over repeated calls, never
 * replaced.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{

	/// <summary>
	/// One exit call (or a merged group of equal exit calls) as reported in a snapshot.
	/// </summary>
	public class SnapshotExitCall : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		private TransactionExitPointType? type;
		private long customExitPointId;
		private string detailString;
		private NameValuePair[] properties;
		private string toComponentId;
		private int timeTakenInMillis;
		private long timeTakenInNanos;
		/// <summary>
		/// Sentinels meaning that no single time has been recorded yet. The min and max getters
		/// detect them and fall back to the total.
		/// </summary>
		private int maxTimeTakenInMs = int.MinValue;
		private int minTimeTakenInMs = int.MaxValue;
		/// <summary>
		/// Starts at one so that a fresh call counts itself; the detailed constructor overwrites
		/// it.
		/// </summary>
		private int count = 1;
		private int errorCount;
		private string errorDetails;
		private string snapshotSequenceCounter;
		private string callingMethod;
		private string exitPointName;
		private long timestamp;
		private string remoteSnapshotGuid;
		private short[] hotspotIndices;
		private string[] hotspotIndicesErrorDetails;
		private int[] hotspotIndicesTimeTaken;
		private bool customActivity;
		private bool cloned;
		private bool addedToCG;
		private bool valid = true;
		private bool preparedStmtBatch;
		private bool prepStmtValuesSubstituted;
		private int addBatchCountForPS;
		private int queryDroppedCount;
		private IList<object[]> listOfBindVariables;
		private IList<SnapshotExitCall> nestedAsyncCalls;
		private long resultSetIterationTime;
		private int resultSetRowsCount;

		/// <summary>
		/// Serializers that honor NonSerializedAttribute skip this field, so a deserialized copy
		/// has it null.
		/// </summary>
		[NonSerialized]
		private CallElement callElement;

		public SnapshotExitCall()
		{
		}

		/// <summary>
		/// The time goes through the setter so that min and max are seeded with it; count and
		/// errorCount are taken as given, with no check.
		/// </summary>
		public SnapshotExitCall(TransactionExitPointType? type, string toComponentId, int timeTakenInMillis, int count, int errorCount)
		{
			this.type = type;
			this.toComponentId = toComponentId;
			setTimeTakenInMillis(timeTakenInMillis);
			this.count = count;
			this.errorCount = errorCount;
		}

		/// <summary>
		/// Copies every field; the arrays and lists are shared with the original. The copy is
		/// neither marked cloned nor part of a call graph.
		/// </summary>
		public SnapshotExitCall(SnapshotExitCall other)
		{
			// The copy leaves these at their defaults: the prepared-statement fields,
			// addBatchCountForPS, queryDroppedCount, listOfBindVariables and callElement.
			type = other.type;
			customExitPointId = other.customExitPointId;
			detailString = other.detailString;
			properties = other.properties;
			toComponentId = other.toComponentId;
			timeTakenInMillis = other.timeTakenInMillis;
			timeTakenInNanos = other.timeTakenInNanos;
			maxTimeTakenInMs = other.maxTimeTakenInMs;
			minTimeTakenInMs = other.minTimeTakenInMs;
			count = other.count;
			errorCount = other.errorCount;
			errorDetails = other.errorDetails;
			snapshotSequenceCounter = other.snapshotSequenceCounter;
			callingMethod = other.callingMethod;
			exitPointName = other.exitPointName;
			timestamp = other.timestamp;
			remoteSnapshotGuid = other.remoteSnapshotGuid;
			hotspotIndices = other.hotspotIndices;
			hotspotIndicesErrorDetails = other.hotspotIndicesErrorDetails;
			hotspotIndicesTimeTaken = other.hotspotIndicesTimeTaken;
			customActivity = other.customActivity;
			valid = other.valid;
			resultSetIterationTime = other.resultSetIterationTime;
			resultSetRowsCount = other.resultSetRowsCount;
			nestedAsyncCalls = other.nestedAsyncCalls;
		}

		public virtual TransactionExitPointType? getType()
		{
			return type;
		}

		public virtual void setType(TransactionExitPointType? type)
		{
			this.type = type;
		}

		public virtual long getCustomExitPointId()
		{
			return customExitPointId;
		}

		public virtual void setCustomExitPointId(long customExitPointId)
		{
			this.customExitPointId = customExitPointId;
		}

		public virtual string getDetailString()
		{
			return detailString;
		}

		public virtual void setDetailString(string detailString)
		{
			this.detailString = detailString;
		}

		public virtual NameValuePair[] getProperties()
		{
			return properties;
		}

		public virtual void setProperties(NameValuePair[] properties)
		{
			this.properties = properties;
		}

		/// <summary>
		/// Null clears the properties; otherwise the map is converted with
		/// NameValuePair.convertMap.
		/// </summary>
		public virtual void setProperties(ADMap<string, string> properties)
		{
			this.properties = properties == null ? null : NameValuePair.convertMap(properties);
		}

		/// <summary>
		/// Appends to the present properties; null or empty input changes nothing.
		/// </summary>
		public virtual void addProperties(NameValuePair[] newProperties)
		{
			if (newProperties == null || newProperties.Length == 0)
			{
				return;
			}
			// With nothing present, the caller's array is adopted as it is. A later append builds
			// a new array, so the adopted array is never written to.
			if (properties == null || properties.Length == 0)
			{
				properties = newProperties;
				return;
			}
			// For example, 2 existing and 3 new properties give a 5-slot array, with the old
			// entries at 0–1 and the new at 2–4. Duplicate names are kept.
			var merged = new NameValuePair[properties.Length + newProperties.Length];
			Array.Copy(properties, merged, properties.Length);
			Array.Copy(newProperties, 0, merged, properties.Length, newProperties.Length);
			properties = merged;
		}

		/// <summary>
		/// True when some property has this name and this value.
		/// </summary>
		public virtual bool containsProperty(string name, string value)
		{
			if (properties == null)
			{
				return false;
			}
			foreach (NameValuePair property in properties)
			{
				// Null entries are skipped. The static string.Equals lets a null name or value
				// match a property whose name or value is null.
				if (property != null && string.Equals(property.getName(), name) && string.Equals(property.getValue(), value))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Each property as "name:value;", as getTransactionPropertiesAsString writes them; the
		/// empty string when there are none.
		/// </summary>
		public virtual string getPropertiesAsString()
		{
			var builder = new StringBuilder();
			if (properties != null)
			{
				foreach (NameValuePair property in properties)
				{
					// For example, properties a=1 and b=2 give "a:1;b:2;", with a trailing
					// separator and no escaping.
					builder.Append(property.getName()).Append(':').Append(property.getValue()).Append(';');
				}
			}
			return builder.ToString();
		}

		public virtual string getToComponentId()
		{
			return toComponentId;
		}

		public virtual void setToComponentId(string toComponentId)
		{
			this.toComponentId = toComponentId;
		}

		public virtual int getTimeTakenInMillis()
		{
			return timeTakenInMillis;
		}

		/// <summary>
		/// Also widens the minimum and maximum seen, which merged calls keep apart from the sum.
		/// </summary>
		public virtual void setTimeTakenInMillis(int timeTakenInMillis)
		{
			// Min and max only ever widen. Setting a total of 50 after samples of 10 and 40 makes
			// the max 50.
			this.timeTakenInMillis = timeTakenInMillis;
			trackMinMax(timeTakenInMillis);
		}

		public virtual void setTimeTakenInNanos(long timeTakenInNanos)
		{
			this.timeTakenInNanos = timeTakenInNanos;
		}

		/// <summary>
		/// Adds the time of one more call merged into this one.
		/// </summary>
		public virtual void addTimeTaken(int timeTaken)
		{
			// For example, after setTimeTakenInMillis(40) and then addTimeTaken(10), the total is
			// 50, the max 40 and the min 10.
			timeTakenInMillis += timeTaken;
			trackMinMax(timeTaken);
		}

		private void trackMinMax(int timeTaken)
		{
			// The two checks are independent, so the first sample sets both the max and the min.
			if (timeTaken > maxTimeTakenInMs)
			{
				maxTimeTakenInMs = timeTaken;
			}
			if (timeTaken < minTimeTakenInMs)
			{
				minTimeTakenInMs = timeTaken;
			}
		}

		/// <summary>
		/// The longest single call; the total time when no call was timed one by one.
		/// </summary>
		public virtual int getMaxTimeTakenInMs()
		{
			// A call built with the default constructor and never timed returns its total time,
			// which is zero, rather than int.MinValue.
			return maxTimeTakenInMs == int.MinValue ? timeTakenInMillis : maxTimeTakenInMs;
		}

		/// <summary>
		/// The shortest single call; the total time when no call was timed one by one.
		/// </summary>
		public virtual int getMinTimeTakenInMs()
		{
			return minTimeTakenInMs == int.MaxValue ? timeTakenInMillis : minTimeTakenInMs;
		}

		public virtual int getCount()
		{
			return count;
		}

		public virtual void setCount(int count)
		{
			this.count = count;
		}

		/// <summary>
		/// There is no bounds check, and a negative argument lowers the count; count and errorCount
		/// move independently.
		/// </summary>
		public virtual void incrementCount(int by)
		{
			count += by;
		}

		public virtual int getErrorCount()
		{
			return errorCount;
		}

		public virtual void setErrorCount(int errorCount)
		{
			this.errorCount = errorCount;
		}

		public virtual void incrementErrorCount(int by)
		{
			errorCount += by;
		}

		public virtual string getErrorDetails()
		{
			return errorDetails;
		}

		public virtual void setErrorDetails(string errorDetails)
		{
			this.errorDetails = errorDetails;
		}

		public virtual string getSnapshotSequenceCounter()
		{
			return snapshotSequenceCounter;
		}

		public virtual void setSnapshotSequenceCounter(string snapshotSequenceCounter)
		{
			this.snapshotSequenceCounter = snapshotSequenceCounter;
		}

		public virtual string getCallingMethod()
		{
			return callingMethod;
		}

		public virtual void setCallingMethod(string callingMethod)
		{
			this.callingMethod = callingMethod;
		}

		public virtual string getExitPointName()
		{
			return exitPointName;
		}

		public virtual void setExitPointName(string exitPointName)
		{
			this.exitPointName = exitPointName;
		}

		public virtual long getTimestamp()
		{
			return timestamp;
		}

		public virtual void setTimestamp(long timestamp)
		{
			this.timestamp = timestamp;
		}

		/// <summary>
		/// The clock time at which the call started; it is reported as the timestamp.
		/// </summary>
		public virtual void setBase(long @base)
		{
			// This writes the same field as setTimestamp, so whichever is called last wins.
			timestamp = @base;
		}

		public virtual string getRemoteSnapshotGuid()
		{
			return remoteSnapshotGuid;
		}

		public virtual short[] getHotspotIndices()
		{
			return hotspotIndices;
		}

		public virtual string[] getHotspotIndicesErrorDetails()
		{
			return hotspotIndicesErrorDetails;
		}

		public virtual int[] getHotspotIndicesTimeTaken()
		{
			return hotspotIndicesTimeTaken;
		}

		public virtual bool isCustomActivity()
		{
			return customActivity;
		}

		public virtual void setCustomActivity(bool customActivity)
		{
			this.customActivity = customActivity;
		}

		public virtual bool isCloned()
		{
			return cloned;
		}

		public virtual void setCloned(bool cloned)
		{
			this.cloned = cloned;
		}

		public virtual bool hasBeenAddedToCG()
		{
			return addedToCG;
		}

		public virtual void setAddedToCG(bool addedToCG)
		{
			this.addedToCG = addedToCG;
		}

		public virtual bool isValid()
		{
			return valid;
		}

		public virtual void setValid(bool valid)
		{
			this.valid = valid;
		}

		public virtual bool isPreparedStmtBatch()
		{
			return preparedStmtBatch;
		}

		public virtual void setPreparedStmtBatch(bool preparedStmtBatch)
		{
			this.preparedStmtBatch = preparedStmtBatch;
		}

		public virtual bool isPrepStmtValuesSubstituted()
		{
			return prepStmtValuesSubstituted;
		}

		public virtual int getAddBatchCountForPS()
		{
			return addBatchCountForPS;
		}

		public virtual void setAddBatchCountForPS(int addBatchCountForPS)
		{
			this.addBatchCountForPS = addBatchCountForPS;
		}

		public virtual int getQueryDroppedCount()
		{
			return queryDroppedCount;
		}

		public virtual void setQueryDroppedCount(int queryDroppedCount)
		{
			this.queryDroppedCount = queryDroppedCount;
		}

		public virtual bool hasBindVariables()
		{
			// Null and empty both count as having no bind variables.
			return listOfBindVariables != null && listOfBindVariables.Count > 0;
		}

		public virtual IList<object[]> getListOfBindVariables()
		{
			return listOfBindVariables;
		}

		public virtual void addBindVariables(IList<object[]> bindVariables)
		{
			if (bindVariables == null)
			{
				return;
			}
			if (listOfBindVariables == null)
			{
				// The list is created on the first non-null call, sized to that first batch.
				listOfBindVariables = new List<object[]>(bindVariables.Count);
			}
			// Each row array is stored by reference, not copied. For example, calls with 3 and
			// then 2 rows leave 5 entries.
			foreach (object[] values in bindVariables)
			{
				listOfBindVariables.Add(values);
			}
		}

		public virtual bool hasNestedAsyncCalls()
		{
			return nestedAsyncCalls != null && nestedAsyncCalls.Count > 0;
		}

		public virtual IList<SnapshotExitCall> getNestedAsyncCalls()
		{
			return nestedAsyncCalls;
		}

		public virtual void setNestedAsyncCalls(IList<SnapshotExitCall> nestedAsyncCalls)
		{
			this.nestedAsyncCalls = nestedAsyncCalls;
		}

		/// <summary>
		/// These totals start at zero and only accumulate, since no setter can reset them.
		/// </summary>
		public virtual void addResultSetIterationTime(long iterationTime)
		{
			resultSetIterationTime += iterationTime;
		}

		public virtual void addResultSetRowsCount(int rows)
		{
			resultSetRowsCount += rows;
		}

		public virtual CallElement getCallElement()
		{
			return callElement;
		}

		public virtual void setCallElement(CallElement callElement)
		{
			this.callElement = callElement;
		}

		public override string ToString()
		{
			// Lists only the identifying fields and counters; properties, timings and bind
			// variables are left out.
			return "SnapshotExitCall[type=" + type + ", toComponentId=" + toComponentId + ", detailString=" + detailString + ", timeTakenInMillis=" + timeTakenInMillis + ", count=" + count + ", errorCount=" + errorCount + "]";
		}
	}
}
