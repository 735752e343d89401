/*
 * Rebuilds a nested call tree from parallel arrays of transformation ids, start times and end
 * times, of which only the first dataPtr slots are read. addTransformationIdInfo fills a lazily
 * created map from id to ResolvedCall, and createCallElementTree reads that map to name each node,
 * nests later slots by end time and attaches matching snapshot exit calls.
 */
using System;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    using CallType = com.alvirel.ee.controller.api.constants.CallType;

	public class HotspotCallGraph : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;
		private int[] transformationIds;
		private int[] startTimes;
		private int[] endTimes;
		private int dataPtr;
		[Obsolete("Really dead for now. No one should use it.")]
		private short[] indicesStack;
		private SnapshotExitCall[] snapshotExitCalls;
		private object transformationIdDetails;

		public HotspotCallGraph()
		{
		}

		public HotspotCallGraph(int[] transformationIds, int[] startTimes, int[] endTimes, int dataPtr, SnapshotExitCall[] snapshotExitCalls)
		{
			this.transformationIds = transformationIds;
			this.startTimes = startTimes;
			this.endTimes = endTimes;
			this.dataPtr = dataPtr;
			this.snapshotExitCalls = snapshotExitCalls;
		}

		public virtual int[] getTransformationIds()
		{
			return transformationIds;
		}

		public virtual void setTransformationIds(int[] transformationIds)
		{
			this.transformationIds = transformationIds;
		}

		public virtual int[] getStartTimes()
		{
			return startTimes;
		}

		public virtual void setStartTimes(int[] startTimes)
		{
			this.startTimes = startTimes;
		}

		public virtual int[] getEndTimes()
		{
			return endTimes;
		}

		public virtual void setEndTimes(int[] endTimes)
		{
			this.endTimes = endTimes;
		}

		public virtual int getDataPtr()
		{
			return dataPtr;
		}

		public virtual void setDataPtr(int dataPtr)
		{
			this.dataPtr = dataPtr;
		}

		public virtual SnapshotExitCall[] getSnapshotExitCalls()
		{
			return snapshotExitCalls;
		}
		[Obsolete]
		public virtual short[] getIndicesStack()
		{
			return indicesStack;
		}
		[Obsolete]
		public virtual void setIndicesStack(short[] indicesStack)
		{
			this.indicesStack = indicesStack;
		}

		public virtual void setSnapshotExitCalls(SnapshotExitCall[] snapshotExitCalls)
		{
			this.snapshotExitCalls = snapshotExitCalls;
		}

		public virtual object getTransformationIdDetails()
		{
			return transformationIdDetails;
		}

		public virtual void setTransformationIdDetails(object transformationIdDetails)
		{
			this.transformationIdDetails = transformationIdDetails;
		}

		public virtual CallElement createCallElementTree(int index)
		{
			// A slot at or past dataPtr yields null, which also stops the recursion.
			if (index >= dataPtr)
			{
				return null;
			}
			var callElement = new CallElement();
			callElement.setType(com.alvirel.ee.controller.api.constants.CallType.POJO);
			setClassAndMethodName(transformationIds[index], callElement);

			callElement.setTimeSpentInMilliSec(endTimes[index] - startTimes[index]);
			// Exit calls list hotspot positions as three times the slot index, so slot 2 is
			// matched as 6. Each match is copied and given the time and error detail at the same
			// position in its parallel arrays, with a count of 1.
			int tempIndex = index * 3;
			foreach (var exitCall in snapshotExitCalls)
			{
				int indexOfMatch;
				if ((indexOfMatch = contains(exitCall.getHotspotIndices(), tempIndex)) >= 0)
				{
					var temp = new SnapshotExitCall(exitCall);
					string[] s = temp.getHotspotIndicesErrorDetails();
					var times = temp.getHotspotIndicesTimeTaken();

					temp.setTimeTakenInMillis(times[indexOfMatch]);
					temp.setErrorDetails(s[indexOfMatch]);
					temp.setCount(1);
					callElement.addExitCall(temp);
				}
			}
			// j stops at the first slot whose end time is later than this slot's, so slots index+1
			// to j-1 form the subtree. For end times 10, 4, 8: slot 0 gets j=3, and slot 1 gets
			// j=2 because 8 > 4.
			int j = index + 1;
			for (; j < dataPtr && endTimes[j] <= endTimes[index]; j++)
			{
			}

			int loopVar = index + 1;
			for (; loopVar < j; )
			{
				// Each child returns its own j in lineNumber, so loopVar skips the child's whole
				// subtree to reach the next sibling, and the field is then reset to -1. In the
				// example, slot 0 gets children 1 and 2.
				CallElement newLocalElement = createCallElementTree(loopVar);
				if (newLocalElement != null)
				{
					loopVar = newLocalElement.getLineNumber();
					newLocalElement.setLineNumber(-1);
					callElement.addChild(newLocalElement);
				}
				else
				{
					// No more things to be found :-)
					loopVar = dataPtr;
				}
			}
			callElement.flatten();
			// This used to store end times. Shortening.
			callElement.setLineNumber(j);
			return callElement;
		}

		/// <summary>
		/// Returns the position of the first entry equal to index, or -1; a null array counts as
		/// empty.
		/// </summary>
		private int contains(short[] hotspotIndices, int index)
		{
			var len = hotspotIndices == null ? 0 : hotspotIndices.Length;
			for (int i = 0; i < len; i++)
			{
				if (index == hotspotIndices[i])
				{
					return i;
				}
			}
			return -1;
		}

		private void setClassAndMethodName(int transformationId, CallElement callElement)
		{
			// Requires addTransformationIdInfo to have run at least once, because the map is only
			// created there. An id with no entry names the node UNKNOWN and keeps the POJO type.
			ResolvedCall resolvedCall = ((ADMap<int?,ResolvedCall>)transformationIdDetails).get(transformationId);
			if (resolvedCall == null)
			{
				callElement.setClassName("UNKNOWN");
				callElement.setMethodName("UNKNOWN");
				return;
			}

			string[] callNames = resolvedCall.getCallNames();
			callElement.setClassName(resolvedCall.getFullClassName());
			// The method name is the third element of a three-element array or the fourth of a
			// four-element one; any other length leaves it unset.
			if (callNames.Length == 3)
			{
				callElement.setMethodName(callNames[2]);
			}
			else if (callNames.Length == 4)
			{
				callElement.setMethodName(callNames[3]);
			}
			callElement.setNames(resolvedCall.getCallNames());
			callElement.setType(resolvedCall.getCallType());
		}

		public virtual void addTransformationIdInfo(int transformationId, string className, string methodName, ResolvedCall resolvedCall)
		{
			// Writes className into the caller's ResolvedCall object itself before storing it
			// under transformationId.
			resolvedCall.setFullClassName(className);
			if (transformationIdDetails == null)
			{
				transformationIdDetails = new ADHashMap<int?,ResolvedCall>();
			}
			((ADMap<int?,ResolvedCall>)transformationIdDetails).put(transformationId, resolvedCall);
		}
	}
}
