/*
 * Serializable node in a tree of allocation records. Each node holds size and count figures, a
 * source location (klass, method, file name, line number), an optional call type, an array of
 * ProcAllocationElemBTData and an array of child elements of the same type. Every member is a
 * plain getter or setter with no checks, so the shape of the tree depends entirely on what callers
 * store.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
	using CallType = com.alvirel.ee.controller.api.constants.CallType;

	/// <summary>
	/// @since version 4.4
	/// </summary>
	public class AllocationElement : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		/// <summary>
		/// Stored separately from the children array; setChildren does not update it, so it can
		/// differ from children.Length unless callers keep the two in step.
		/// </summary>
		private int numChildren;
		private int size;
		private int count;
		private string klass;
		private string method;
		private string fileName;
		private int lineNumber;
		private CallType? type;
		/// <summary>
		/// Both arrays are stored and handed back by reference, so a change made through a returned
		/// array shows up in this element.
		/// </summary>
		private ProcAllocationElemBTData[] procAllocationElemBTDataArr;
		private AllocationElement[] children;

		public virtual int getNumChildren()
		{
			return numChildren;
		}

		public virtual void setNumChildren(int numChildren)
		{
			this.numChildren = numChildren;
		}

		public virtual int getSize()
		{
			return size;
		}

		public virtual void setSize(int size)
		{
			this.size = size;
		}

		public virtual int getCount()
		{
			return count;
		}

		public virtual void setCount(int count)
		{
			this.count = count;
		}

		public virtual string getKlass()
		{
			return klass;
		}

		public virtual void setKlass(string klass)
		{
			this.klass = klass;
		}

		public virtual string getMethod()
		{
			return method;
		}

		public virtual void setMethod(string method)
		{
			this.method = method;
		}

		public virtual string getFileName()
		{
			return fileName;
		}

		public virtual void setFileName(string fileName)
		{
			this.fileName = fileName;
		}

		public virtual int getLineNumber()
		{
			return lineNumber;
		}

		public virtual void setLineNumber(int lineNumber)
		{
			this.lineNumber = lineNumber;
		}

		public virtual CallType? getType()
		{
			return type;
		}

		public virtual void setType(CallType? type)
		{
			this.type = type;
		}

		public virtual ProcAllocationElemBTData[] getProcAllocationElemBTDataArr()
		{
			return procAllocationElemBTDataArr;
		}

		public virtual void setProcAllocationElemBTDataArr(ProcAllocationElemBTData[] procAllocationElemBTDataArr)
		{
			this.procAllocationElemBTDataArr = procAllocationElemBTDataArr;
		}

		public virtual AllocationElement[] getChildren()
		{
			return children;
		}

		public virtual void setChildren(AllocationElement[] children)
		{
			this.children = children;
		}
	}
}
