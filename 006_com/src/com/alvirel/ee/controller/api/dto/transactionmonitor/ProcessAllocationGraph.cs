/*
 * Carries a forest of AllocationElement trees and serializes it in a custom layout: the default
 * fields, then the root count, then each element in breadth-first order followed by its child
 * count. writeObject drains allocationElementQueue to produce that stream, and readObject rebuilds
 * the child links and the roots array. Before writing, the queue must be filled roots first, and
 * numRoots must equal the number of roots at its head.
 */
using System;
using System.Text;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
	public class ProcessAllocationGraph : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;
		private int totalElementCount;
		/// <summary>
		/// numRoots is written by hand; the queue and procAllocationGraphRoots are not restored
		/// after reading.
		/// </summary>
		[NonSerialized]
		private ILinkedList<AllocationElement> allocationElementQueue;
		[NonSerialized]
		private int numRoots;
		private AllocationElement[] roots;
		[NonSerialized]
		private AllocationElement[] procAllocationGraphRoots;

		public virtual int getTotalElementCount()
		{
			return totalElementCount;
		}

		public virtual void setTotalElementCount(int totalElementCount)
		{
			this.totalElementCount = totalElementCount;
		}

		public virtual ILinkedList<AllocationElement> getAllocationElementQueue()
		{
			return allocationElementQueue;
		}

		public virtual void setAllocationElementQueue(ILinkedList<AllocationElement> allocationElementQueue)
		{
			this.allocationElementQueue = allocationElementQueue;
		}

		public virtual int getNumRoots()
		{
			return numRoots;
		}

		public virtual void setNumRoots(int numRoots)
		{
			this.numRoots = numRoots;
		}

		public virtual AllocationElement[] getRoots()
		{
			return roots;
		}

		public virtual void setRoots(AllocationElement[] roots)
		{
			this.roots = roots;
		}

		public override string ToString()
		{
			var stringBuilder = new StringBuilder(base.ToString());
			stringBuilder.Append(" : root allocation element :");
			if (roots == null)
			{
				return stringBuilder.ToString();
			}

			foreach (AllocationElement allocationElement in roots)
			{
				stringBuilder.Append((allocationElement == null ? string.Empty : allocationElement.ToString()) + "\n");
			}
			return stringBuilder.ToString();
		}

		private void writeObject(ObjectOutputStream @out)
		{
			// defaultWriteObject runs before roots is cleared, so the stream carries whatever
			// roots held, and the in-memory object is left with null roots.
			@out.defaultWriteObject();
			@out.writeInt(numRoots);
			roots = null;
			if (numRoots > 0)
			{
				// Writing is destructive: the queue is emptied and each element loses its
				// children, so a second write would emit the count but no elements.
				flattenAllocationElementsFromQueue(@out, allocationElementQueue);
			}
		}

		private void readObject(ObjectInputStream @in)
		{
			@in.defaultReadObject();
			numRoots = @in.readInt();
			if (numRoots > 0)
			{
				// This local shadows the field and counts the roots filled so far, while
				// this.numRoots is the target count.
				int numRoots = 0;
				roots = new AllocationElement[this.numRoots];
				ILinkedList<AllocationEleTreeDeserializationHelper> stack = new LinkedListImpl<AllocationEleTreeDeserializationHelper>();
				var rootAllocationEle = new AllocationElement();
				// A placeholder parent whose children are the roots seeds the work list; it is
				// discarded afterwards.
				stack.addFirst(new AllocationEleTreeDeserializationHelper(rootAllocationEle, this.numRoots));
				while (!stack.isEmpty())
				{
					// addFirst paired with removeLast acts as a FIFO queue, so parents are filled
					// in write order. Example: a count of 2 and the stream A,1, B,0, C,0 give
					// roots A and B, then C as A's child, then empty arrays for B and C.
					AllocationEleTreeDeserializationHelper allocationEleTreeDeserializationHelper = stack.removeLast();
					AllocationElement ae = allocationEleTreeDeserializationHelper.allocationElement;

					int numChildren = allocationEleTreeDeserializationHelper.numChildren;
					if (numChildren >= 0)
					{
						var children = new AllocationElement[numChildren];
						for (int i = 0; i < numChildren; i++)
						{
							AllocationElement allocationElement = (AllocationElement) @in.readObject();
							children[i] = allocationElement;
							if (numRoots < this.numRoots)
							{
								roots[numRoots++] = allocationElement;
							}
							stack.addFirst(new AllocationEleTreeDeserializationHelper(allocationElement, @in.readInt()));
						}
						ae.setChildren(children);
					}
					else
					{
						// A negative count gives null children, while a count of zero gives an
						// empty array.
						ae.setChildren(null);
					}
				}

			}
			else
			{
				// A zero or negative count replaces the roots from defaultReadObject with an empty
				// array and reads nothing more.
				roots = new AllocationElement[0];
			}
		}

		public static void flattenAllocationElementsFromQueue(ObjectOutputStream @out, ILinkedList<AllocationElement> allocationElementQueue)
		{
			while (!allocationElementQueue.isEmpty())
			{
				AllocationElement allocationElement = allocationElementQueue.remove();
				// The count is taken before setChildren(null) clears the links, because each
				// element is then written without its children.
				int numChildren = allocationElement.getNumChildren();
				allocationElement.setChildren(null);
				@out.writeObject(allocationElement);
				@out.writeInt(numChildren);
			}
		}

		public virtual AllocationElement[] getProcAllocationGraphRoots()
		{
			return procAllocationGraphRoots;
		}

		public virtual void setProcAllocationGraphRoots(AllocationElement[] procAllocationGraphRoots)
		{
			this.procAllocationGraphRoots = procAllocationGraphRoots;
		}

		public class AllocationEleTreeDeserializationHelper
		{
			public readonly AllocationElement allocationElement;
			public readonly int numChildren;

			public AllocationEleTreeDeserializationHelper(AllocationElement allocationElement, int numChildren)
			{
				this.allocationElement = allocationElement;
				this.numChildren = numChildren;
			}
		}
	}
}
