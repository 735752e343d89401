/*
 * Aggregates statistics for calls to one target, keyed by component id and detail: a running
 * count, total time, average, maximum and minimum time, plus a capped set of snapshot ids. Each
 * entry carries a hash and a link to the next entry, so entries can form linked chains. It also
 * stores its heapIndex, so update can ask a PriorityHeap to reposition it when its maximum time
 * grows. The nested comparators order entries ascending by maximum time, average time or count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ADHashSet = com.alvirel.ee.util.csspecific.collections.ADHashSet<string>;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.topk.datastructures
{
	public class Entry
	{
		// each entry can hold a max of 1000 Snapshot IDs
		public const int MAX_SNAPSHOT_IDS_TO_INCLUDE = 1000;

		/// <summary>
		/// Link to the following entry in a chain.
		/// </summary>
		internal Entry next;
		internal int hash;
		internal string toComponentId;
		internal string detail;
		internal int count;
		internal int timeTaken;
		internal int maxTime = int.MinValue;
		internal int minTime = int.MaxValue;
		internal ADHashSet snapshotGuids;
		internal string exitCallName;
		internal int averageTime;
		internal int heapIndex;

		public Entry(Entry next, int hash, string toComponentId, string detail, int count, int timeTaken, int maxTimeTaken, int minTimeTaken, string snapshotGuid, string exitCallName, int heapIndex)
		{
			this.next = next;
			this.hash = hash;
			this.toComponentId = toComponentId;
			this.detail = detail;
			this.count = count;
			this.timeTaken = timeTaken;
			// A maxTimeTaken of -1 means no separate maximum was supplied, so timeTaken serves as
			// the maximum; minTimeTaken is handled the same way below.
			if (maxTimeTaken != -1)
			{
				maxTime = maxTimeTaken;
			}
			else
			{
				maxTime = timeTaken;
			}
			if (minTimeTaken != -1)
			{
				minTime = minTimeTaken;
			}
			else
			{
				minTime = timeTaken;
			}
			// Integer division truncates: a timeTaken of 250 with a count of 3 gives 83.
			averageTime = timeTaken / count;
			// MAX_SNAPSHOT_IDS_TO_INCLUDE is passed among the arguments, bounding how many ids the
			// set takes.
			snapshotGuids = new com.alvirel.ee.agent.util.bounded.collections.BoundedHashSet<string>(4, MAX_SNAPSHOT_IDS_TO_INCLUDE, "TransactionMonitoringService", "Entry-snapshotGuids-limit");
			// A null snapshot id leaves the set empty.
			if (snapshotGuid != null)
			{
				snapshotGuids.add(snapshotGuid);
			}
			this.exitCallName = exitCallName;
			this.heapIndex = heapIndex;
		}

		public virtual int getAverageTime()
		{
			return averageTime;
		}

		public virtual int getMaxTime()
		{
			return maxTime;
		}

		public virtual void setMaxTime(int maxTime)
		{
			this.maxTime = maxTime;
		}

		public virtual int getMinTime()
		{
			return minTime;
		}

		public virtual string getToComponentId()
		{
			return toComponentId;
		}

		public virtual void setToComponentId(string toComponentId)
		{
			this.toComponentId = toComponentId;
		}

		public virtual string getDetail()
		{
			return detail;
		}

		public virtual void setDetail(string detail)
		{
			this.detail = detail;
		}

		public virtual int getCount()
		{
			return count;
		}

		public virtual void setCount(int count)
		{
			this.count = count;
		}

		public virtual void incrementCount()
		{
			count++;
		}

		public virtual void addCount(int count)
		{
			this.count += count;
		}

		public virtual int getTimeTaken()
		{
			return timeTaken;
		}

		public virtual void setTimeTaken(int timeTaken)
		{
			this.timeTaken = timeTaken;
		}

		public virtual void addTimeTaken(int timeTaken)
		{
			this.timeTaken += timeTaken;
		}

		public virtual ADHashSet getSnapshotGuids()
		{
			return snapshotGuids;
		}

		/// <summary>
		/// Adds without the size check that update performs.
		/// </summary>
		public virtual void addSnapshotGuid(string snapshotGuid)
		{
			snapshotGuids.add(snapshotGuid);
		}


		public virtual string getExitCallName()
		{
			return exitCallName;
		}

		public virtual void setExitCallName(string exitCallName)
		{
			this.exitCallName = exitCallName;
		}

		public class TimeComparator : IComparer<Entry>
		{
			/// <summary>
			/// Ascending by maximum time. Explicit comparisons instead of subtraction mean large or
			/// negative values cannot overflow the result.
			/// </summary>
			public virtual int Compare(Entry o1, Entry o2)
			{
				int time1 = (o1).getMaxTime();
				int time2 = (o2).getMaxTime();

				return (time1 < time2)?-1:((time1 == time2)?0:1);
			}
    	}

		public class AverageTimeComparator : IComparer<Entry>
		{
			public virtual int Compare(Entry o1, Entry o2)
			{
				int time1 = (o1).getAverageTime();
				int time2 = (o2).getAverageTime();

				return (time1 < time2)?-1:((time1 == time2)?0:1);
			}
    	}

		public class CountComparator : IComparer<Entry>
		{
			public virtual int Compare(Entry o1, Entry o2)
			{
				int c1 = (o1).getCount();
				int c2 = (o2).getCount();

				return (c1 < c2)?-1:((c1 == c2)?0:1);
			}
		}
		/// <summary>
		/// The comparator holds no state, so this one shared instance can serve every caller.
		/// </summary>
		public static AverageTimeComparator avgTimeComparator = new AverageTimeComparator();

		/// <summary>
		/// Merges another batch of measurements. Count and total time add up, and the average is
		/// recomputed from the new totals: 250 ms over 3 calls plus 50 ms over 1 call gives 300 / 4
		/// = 75.
		/// </summary>
		public virtual void update(string toComponentId, string detail, string snapshotGuid, string exitCallName, int count, int timeTaken, int maxTimeTaken, int minTimeTaken, PriorityHeap priorityHeap)
		{
			this.count += count;
			this.timeTaken += timeTaken;
			averageTime = this.timeTaken / this.count;
			if (snapshotGuid != null)
			{
				// Snapshot ids stop being added once 1000 are held, while counts and times keep
				// accumulating.
				if (this.snapshotGuids.Count < MAX_SNAPSHOT_IDS_TO_INCLUDE)
				{
					this.snapshotGuids.add(snapshotGuid);
				}
			}
			// Here -1 again means no separate maximum, so the batch's timeTaken stands in. With 40
			// and a current maxTime of 30, maxTime becomes 40.
			int localMaxTime = maxTimeTaken != -1 ? maxTimeTaken : timeTaken;
			if (localMaxTime > maxTime)
			{
				maxTime = localMaxTime;
				// Only a rising maxTime notifies the heap, using this entry's stored heapIndex.
				// Changes to count, average or minimum leave the heap untouched.
				priorityHeap.update(heapIndex);
			}
			int localMinTime = minTimeTaken != -1 ? minTimeTaken : timeTaken;
			if (localMinTime < minTime)
			{
				minTime = localMinTime;
			}
		}

		public virtual bool checkIfEquals(string toComponentId, string detail)
		{
			// Both keys are matched with ordinal string equality, and the hash field is not
			// consulted.
			return this.toComponentId.Equals(toComponentId) && this.detail.Equals(detail);
		}

		public override string ToString()
		{
			// The source component id is read from the transaction monitor's configuration on each
			// call rather than stored in the entry.
			int fromComponentId = (int)TransactionMonitoringService.getTransactionMonitor().getConfigChannel().getComponentID();
			StringBuilder sb = new StringBuilder();
			sb.Append("Stats Info [")
					.Append(" Detail [").Append(detail).Append("], exitCallName [")
					.Append(exitCallName).Append("], timeTaken[").Append(timeTaken)
					.Append(" ms], maxTime [").Append(maxTime).Append(" ms], minTime [")
					.Append(minTime).Append(" ms], count[")
					.Append(count).Append("], averageTime[").Append(averageTime)
					.Append("] ms, fromComponentId[").Append(fromComponentId)
					.Append("], toComponentId[").Append(toComponentId)
					.Append("], SnapshotGuids [");
			// Each id is followed by ", ", including the last one.
			foreach (string snapshotGuid in snapshotGuids)
			{
				sb.Append(snapshotGuid).Append(", ");
			}
			sb.Append("]]");
			return sb.ToString();
		}
	}
}
