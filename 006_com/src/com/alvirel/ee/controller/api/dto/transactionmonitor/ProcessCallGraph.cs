/*
 * Carries a forest of CallElement trees together with truncation details, excluded packages, an
 * element count, CPU-time flags and summary data. The trees are serialized as the default fields,
 * then the root count, then elements each followed by a child count. writeObject passes the
 * transient callElementQueue to CallGraph.flattenCallElementsFromQueue, and readObject reads the
 * elements back breadth-first, filling the child arrays and the roots array.
 */
using System;
using System.Text;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
	public class ProcessCallGraph : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;
		private ProcCallElementBTDataSummary[] procCallElementBTDataSummaries;
		private CallElement[] roots;
		private bool dataTruncated = false;
		private string dataTruncationMessage;
		private string excludedPackages;
		private int totalElementCount;
		private bool cpuTimeEnabled;
		private bool extendedCpuTimeEnabled;
		/// <summary>
		/// Feeds writing only; reading does not restore it. numRoots and procCallGraphRoots are not
		/// restored by default serialization either, although numRoots is read back by hand.
		/// </summary>
		[NonSerialized]
		private ILinkedList<CallElement> callElementQueue;
		// a queue of type CallElement to build the CallGraph.
		[NonSerialized]
		private int numRoots;
		[NonSerialized]
		private ProcCallElement[] procCallGraphRoots;

		public ProcessCallGraph()
		{
		}


		public virtual ILinkedList<CallElement> getCallElementQueue()
		{
			return callElementQueue;
		}

		public virtual void setCallElementQueue(ILinkedList<CallElement> callElementQueue)
		{
			this.callElementQueue = callElementQueue;
		}

		public virtual int getNumRoots()
		{
			return numRoots;
		}

		public virtual void setNumRoots(int numRoots)
		{
			this.numRoots = numRoots;
		}

		public virtual void setRoots(CallElement[] roots)
		{
			this.roots = roots;
		}

		public virtual CallElement[] getRoots()
		{
			return roots;
		}

		public virtual void setDataTruncated(bool dataTruncated)
		{
			this.dataTruncated = dataTruncated;
		}

		public virtual bool isDataTruncated()
		{
			return dataTruncated;
		}

		public virtual void setDataTruncationMessage(string dataTruncationMessage)
		{
			this.dataTruncationMessage = dataTruncationMessage;
		}

		public virtual string getDataTruncationMessage()
		{
			return dataTruncationMessage;
		}

		public virtual string getExcludedPackages()
		{
			return excludedPackages;
		}

		public virtual void setExcludedPackages(string excludedPackages)
		{
			this.excludedPackages = excludedPackages;
		}

		public virtual void setTotalElementCount(int totalElementCount)
		{
			this.totalElementCount = totalElementCount;
		}

		public virtual int getTotalElementCount()
		{
			return totalElementCount;
		}

		/// <summary>
		/// Returns only the header when roots is null. Each root is followed by a newline, and a
		/// null entry produces an empty line.
		/// </summary>
		public override string ToString()
		{
			var stringBuilder = new StringBuilder(base.ToString());
			stringBuilder.Append(" : root call element :");
			if (roots == null)
			{
				return stringBuilder.ToString();
			}

			foreach (CallElement callElement in roots)
			{
				stringBuilder.Append((callElement == null ? string.Empty : callElement.ToString()) + "\n");
			}
			return stringBuilder.ToString();
		}

		private void writeObject(ObjectOutputStream @out)
		{
			// Writes the non-transient fields, including roots as it currently stands, before
			// roots is set to null in memory.
			@out.defaultWriteObject();
			@out.writeInt(numRoots);
			roots = null;
			if (numRoots > 0)
			{
				// Entered only for a positive count, so an empty graph writes just the fields and
				// the int. The queue must then yield the elements in the order readObject consumes
				// them: each element followed by its child count.
				CallGraph.flattenCallElementsFromQueue(@out, callElementQueue);
			}
		}

		private void readObject(ObjectInputStream @in)
		{
			@in.defaultReadObject();
			numRoots = @in.readInt();
			if (numRoots > 0)
			{
				// Shadows the field and counts the roots filled so far, while this.numRoots is the
				// target count.
				int numRoots = 0;
				roots = new CallElement[this.numRoots];
				ILinkedList<CallGraph.CallElementTreeDeserializationHelper> stack = new LinkedListImpl<CallGraph.CallElementTreeDeserializationHelper>();
				var rootCallEle = new CallElement();
				// The placeholder's children are the roots, so the first numRoots elements read
				// are copied into roots.
				stack.addFirst(new CallGraph.CallElementTreeDeserializationHelper(rootCallEle, this.numRoots));
				while (!stack.isEmpty())
				{
					// addFirst paired with removeLast acts as FIFO, giving breadth-first order.
					// Example: a count of 1 and the stream A,2, B,0, C,0 give roots [A], then A's
					// children [B, C], then empty arrays for B and C.
					CallGraph.CallElementTreeDeserializationHelper callEleTreeDeserializationHelper = stack.removeLast();
					CallElement ce = callEleTreeDeserializationHelper.callElement;

					int numChildren = callEleTreeDeserializationHelper.numChildren;
					if (numChildren >= 0)
					{
						var children = new CallElement[numChildren];
						for (int i = 0; i < numChildren; i++)
						{
							CallElement callElement = (CallElement) @in.readObject();
							children[i] = callElement;
							if (numRoots < this.numRoots)
							{
								roots[numRoots++] = callElement;
							}
							stack.addFirst(new CallGraph.CallElementTreeDeserializationHelper(callElement, @in.readInt()));
						}
						ce.setChildren(children);
					}
					else
					{
						// A negative child count leaves this element with null children, not an
						// empty array.
						ce.setChildren(null);
					}
				}
			}
			else
			{
				// Replaces whatever defaultReadObject put in roots with an empty array, so roots
				// is never null after a read.
				roots = new CallElement[0];
			}
		}

		public virtual void setCpuTimeEnabled(bool cpuTimeEnabled)
		{
			this.cpuTimeEnabled = cpuTimeEnabled;
		}

		public virtual bool isCpuTimeEnabled()
		{
			return cpuTimeEnabled;
		}

		public virtual void setExtendedCpuTimeEnabled(bool extendedCpuTimeEnabled)
		{
			this.extendedCpuTimeEnabled = extendedCpuTimeEnabled;
		}

		public virtual bool isExtendedCpuTimeEnabled()
		{
			return extendedCpuTimeEnabled;
		}

		public virtual ProcCallElementBTDataSummary[] getProcCallElementBTDataSummaries()
		{
			return procCallElementBTDataSummaries;
		}

		public virtual void setProcCallElementBTDataSummaries(ProcCallElementBTDataSummary[] procCallElementBTDataSummaries)
		{
			this.procCallElementBTDataSummaries = procCallElementBTDataSummaries;
		}

		public virtual void setProcCallGraphRoots(ProcCallElement[] procCallGraphRoots)
		{
			this.procCallGraphRoots = procCallGraphRoots;
		}

		public virtual ProcCallElement[] getProcCallGraphRoots()
		{
			return procCallGraphRoots;
		}
	}
}
