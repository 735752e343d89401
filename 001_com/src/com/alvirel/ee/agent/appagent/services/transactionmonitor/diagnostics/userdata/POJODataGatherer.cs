/*
 * Collects values captured from instrumented method calls, plus info-point timings, for one
 * snapshot. The limits on this data are read from the transaction monitor when the object is
 * built. processFor checks the method definition, then works through each gatherer config: it
 * extracts a value, swaps a completed async value for its result or defers a pending one,
 * transforms it and stores it through addData under the config's name. addInfoPointData stores
 * integer timings for each info point. getUserData renders both maps once into a read-only string
 * map and caches it, so data added after its first call does not appear.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata.pojo;
using com.alvirel.ee.agent.util.collection;
using com.alvirel.ee.agent.util.collection.hppc;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.agent.util.reflect;
using AlviRel.Utils.Collections;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata
{
	/// <summary>
	/// Helper class that keeps track of data gathered for a single Snapshot
	/// </summary>
	public class POJODataGatherer
	{
		/// <summary>
		/// Built by the private constructor, so its limit fields keep their default of zero;
		/// isMethodDataLimitReached excludes this instance by reference.
		/// </summary>
		public static POJODataGatherer EMPTY_DATA_GATHERER = new POJODataGatherer(AgentCollectionHelper.emptyMap<string, List<object>>(), AgentCollectionHelper.emptyMap<string, IntArrayList>());
		protected internal static readonly ILogger logger = new LazyLogger("com.alvirel.tm.POJODataGatherer");

		/// <summary>
		/// Maps each gatherer name to its captured values; it stays null until the first add
		/// creates it as a LinkedHashMap.
		/// </summary>
		private ADMap<string, List<object>> methodData;
		/// <summary>
		/// Maps each info point name to its recorded times; it is created lazily on the first
		/// addInfoPointData call.
		/// </summary>
		private ADMap<string, IntArrayList> infoPointData;
		/// <summary>
		/// Caches the result of getUserData; once set, it is returned unchanged.
		/// </summary>
		private ADMap<string, string> userData;

		/// <summary>
		/// gathererLimit and infoPointLimit record that a new name was refused. The two per-limit
		/// flags belong to the whole object, so only the first list that overflows gets an overflow
		/// marker.
		/// </summary>
		private bool gathererLimit;
		private bool infoPointLimit;
		private bool perGathererLimit;
		private bool perInfoPointLimit;
		/// <summary>
		/// These are the maximum number of distinct names, the maximum values kept per name, and
		/// the maximum rendered length per name.
		/// </summary>
		private int dataGathererLimit;
		private int dataGathererPointsLimit;
		private int dataGathererLengthLimit;

		/// <summary>
		/// The limits are read only here, so later changes to the monitor settings do not affect an
		/// existing gatherer.
		/// </summary>
		public POJODataGatherer()
		{
			dataGathererLimit = TransactionMonitoringService.getTransactionMonitor().getMaxDataGatherer();
			dataGathererPointsLimit = TransactionMonitoringService.getTransactionMonitor().getMaxDataPointsPerGatherer();
			dataGathererLengthLimit = TransactionMonitoringService.getTransactionMonitor().getMaxDataLengthPerGatherer();
		}

		private POJODataGatherer(ADMap<string, List<object>> directUserData, ADMap<string, IntArrayList> infoPointData)
		{
			this.methodData = directUserData;
			this.infoPointData = infoPointData;
		}

		/// <summary>
		/// True once methodData holds at least dataGathererLimit names; with a limit of 5 and 5
		/// names it returns true. It is false before any data is added.
		/// </summary>
		public virtual bool isMethodDataLimitReached()
		{
			if (this != EMPTY_DATA_GATHERER && methodData != null && !(methodData.Count < dataGathererLimit))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true if there are no errors with the data gatherer and so
		/// the value should be captured in the snapshot.
		/// </summary>
		public virtual bool shouldAdd(DataGathererErrorCheck result)
		{
			return true;
		}

		/// <summary>
		/// Returns false when a limit dropped the value; transformObjectAndAddData passes that
		/// false on, and processFor then skips its remaining configs.
		/// </summary>
		public virtual bool addData(string name, object value)
		{
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"adding user data {value} for name {name}");
			}

			if (methodData == null)
			{
				methodData = new LinkedHashMap<string, List<object>>();
			}

			List<object> userDataListToAddTo = getUserDataListToAddTo(name);
			if (userDataListToAddTo != null)
			{
				userDataListToAddTo.Add(value);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns null when the value must be dropped. Once dataGathererLimit names exist, a new
		/// name is refused, but existing names keep accepting values. With a points limit of 3, the
		/// fourth value for a name is dropped; if no list has overflowed yet, a message string is
		/// appended, leaving 4 entries.
		/// </summary>
		private List<object> getUserDataListToAddTo(string name)
		{
			List<object> userDataList = methodData.get(name);
			if (userDataList == null)
			{
				if (methodData.Count >= dataGathererLimit)
				{
					gathererLimit = true;
					return null;
				}

				userDataList = new List<object>(4);
				methodData.put(name, userDataList);
			}

			if (userDataList.Count >= dataGathererPointsLimit)
			{
				if (!perGathererLimit)
				{
					userDataList.Add("Max data points per gatherer limit " + dataGathererPointsLimit + " reached");
					perGathererLimit = true;
				}
				return null;
			}

			return userDataList;
		}

		/// <summary>
		/// Applies the same name count and per-name point limits as addData, but to the info point
		/// map.
		/// </summary>
		public virtual bool addInfoPointData(string infoPoint, int timeTaken)
		{
			if (infoPointData == null)
			{
				infoPointData = new ADHashMap<string, IntArrayList>(4);
			}

			IntArrayList dataList = getInfoPointListToAddTo(infoPoint);
			if (dataList != null)
			{
				dataList.add(timeTaken);
				return true;
			}
			return false;
		}

		private IntArrayList getInfoPointListToAddTo(string infoPoint)
		{
			IntArrayList dataList = infoPointData.get(infoPoint);
			if (dataList == null)
			{
				if (infoPointData.Count >= dataGathererLimit)
				{
					infoPointLimit = true;
					return null;
				}
				dataList = new IntArrayList();
				infoPointData.put(infoPoint, dataList);
			}
			if (dataList.Count >= dataGathererPointsLimit)
			{
				if (!perInfoPointLimit)
				{
					// Appended once, to the first info point list that overflows, where method
					// data gets a text message instead.
					dataList.add(-123);
					perInfoPointLimit = true;
				}
				return null;
			}

			return dataList;
		}

		/// <summary>
		/// On the first call it builds an empty map when both maps are empty. Otherwise it renders
		/// each name's values, capped at dataGathererLengthLimit, and keys each info point as "Info
		/// Point [name]". Later calls return the cached map.
		/// </summary>
		public virtual ADMap<string, string> getUserData()
		{
			if (userData != null)
			{
				return userData;
			}

			ADMap<string, string> processedUserData;
			if (isEmptyMethodData() && isEmptyInfoData())
			{
				processedUserData = AgentCollectionHelper.emptyMap<string, string>();
			}
			else
			{
				processedUserData = new ADHashMap<string, string>();
				if (!isEmptyMethodData())
				{
					foreach (string key in methodData.Keys)
					{
						string valueStr = ArrayUtils.objectArrayListToString(methodData.get(key), dataGathererLengthLimit);
						processedUserData.put(key, valueStr);
					}
					// The limit note is added only inside this branch, so it appears only when
					// some method data exists.
					if (gathererLimit)
					{
						processedUserData.put("Gatherer Limit Reached", "Max Number of data gatherer capture reached.");
					}
				}
				if (!isEmptyInfoData())
				{
					foreach (string infoPoint in infoPointData.Keys)
					{
						processedUserData.put("Info Point ["
								+ infoPoint + "]", "Time taken = " + infoPointData.get(infoPoint).ToString(dataGathererLengthLimit));
					}
					if (infoPointLimit)
					{
						processedUserData.put("Info Point Limit Reached", "Max Number of info point data capture reached.");
					}
				}
			}

			userData = CollectionHelper.unmodifiableMap(processedUserData);
			return userData;
		}

		private bool isEmptyMethodData()
		{
			return methodData == null || methodData.Count == 0;
		}

		private bool isEmptyInfoData()
		{
			return infoPointData == null || infoPointData.Count == 0;
		}

		/// <summary>
		/// Uses &gt; rather than &gt;=, so the call still goes ahead when exactly dataGathererLimit
		/// names exist; addData still accepts values for those existing names. Returns true even if
		/// the helper stores nothing.
		/// </summary>
		public virtual bool addDataForMethod(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationID)
		{
			if (methodData == null)
			{
				methodData = new LinkedHashMap<string, List<object>>();
			}

			if (methodData.Count > dataGathererLimit)
			{
				return false;
			}

			POJODataGathererHelper.processFromTransformationId(this, invokedObject, className, methodName, paramValues, thrownException, returnValue, transformationID);

			return true;
		}

		protected internal virtual void processFor(MethodEnvironmentTransformationContext transformationContext, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue)
		{
			if (!InstrumentationPointUtil.matchMethod(transformationContext.getMethodDefinition(), invokedObject, methodName, className, paramValues, thrownException, returnValue))
			{
				logger.Debug("not applying data gatherer as method definition does not match");
				return;
			}

			foreach (MethodInvocationDataGathererConfig invocationTransformerConfig in transformationContext.getTransformationConfig())
			{
				// Each config gets a fresh error check, so one config's transformation error does
				// not affect the next.
				DataGathererErrorCheck statusResult = new DataGathererErrorCheck();
				object objectToTransformAndAddData = extractData(invokedObject, className, methodName, paramValues, returnValue, invocationTransformerConfig, statusResult);

				if (POJODataGathererHelper.isAsync(objectToTransformAndAddData))
				{
					// An async value with no result is skipped, a completed one is replaced by its
					// result, and a pending one is handed to the helper together with this
					// gatherer so it can be added later.
					if (!POJODataGathererHelper.isAsyncWithResult(objectToTransformAndAddData))
					{
						continue;
					}
					if (POJODataGathererHelper.isAsyncCompleted(objectToTransformAndAddData))
					{
						//overwrite intermediate value
						objectToTransformAndAddData = POJODataGathererHelper.getAsyncResult(objectToTransformAndAddData);
					}
					else
					{
						POJODataGathererHelper.addPendingTaskObjects(objectToTransformAndAddData, invocationTransformerConfig, this);
						continue;
					}
				}

				// Stops at the first config whose value was dropped by a limit.
				if (!transformObjectAndAddData(objectToTransformAndAddData, invocationTransformerConfig, statusResult))
				{
					break;
				}
			}
		}

		/// <summary>
		/// Returns false only when addData rejects the value; a value that shouldAdd turns away
		/// still counts as success.
		/// </summary>
		public virtual bool transformObjectAndAddData(object data, MethodInvocationDataGathererConfig invocationTransformerConfig, DataGathererErrorCheck result)
		{
			data = transformObject(data, invocationTransformerConfig, result);
			if (shouldAdd(result))
			{
				if (!addData(invocationTransformerConfig.getName(), data))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// A null input skips the transformer. Whenever result reports an error, the error message
		/// is stored in place of the value.
		/// </summary>
		public virtual object transformObject(object transformee, MethodInvocationDataGathererConfig invocationTransformerConfig, DataGathererErrorCheck result)
		{
			if (transformee != null)
			{
				transformee = InstrumentationPointUtil.getTransformedResult(transformee, invocationTransformerConfig.getObjectDataTransformer(), result);
			}
			if (!result.isValid())
			{
				transformee = result.getErrorMessage();
			}
			return transformee;
		}

		protected internal virtual object extractData(object invokedObject, string className, string methodName, object[] paramValues, object returnValue, MethodInvocationDataGathererConfig invocationTransformerConfig, DataGathererErrorCheck result)
		{
			return InstrumentationPointUtil.getObjectToTransform(invokedObject, className, methodName, paramValues, returnValue, invocationTransformerConfig, result);
		}

		/// <summary>
		/// The trace log has no effect on the result, which is simply the context's APM-enabled
		/// flag.
		/// </summary>
		protected internal virtual bool shouldProcess(MethodEnvironmentTransformationContext transformationContext)
		{
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"Snapshots enabled : [{transformationContext.isEnabledForApm()}] for method definition[{(transformationContext.getMethodDefinition())}] and gatherer config [{CollectionHelper.arrayToString(transformationContext.getTransformationConfig())}]");
			}
			return transformationContext.isEnabledForApm();
		}
	}
}
