using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
	using ObjectInputStream = AlviRel.Utils.Wrappers.ObjectInputStream;

	using ObjectOutputStream = AlviRel.Utils.Wrappers.ObjectOutputStream;

	/// <summary>
	/// An object container for the actual allocation graph object.  The ProcessAllocationGraphData has
	/// additional a compressed/uncompressed flag so the client can know whether or not to decompress the data field.
	/// 
	/// </summary>
	public class ProcessAllocationGraphData : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		/// <summary>
		/// Either the allocation graph or its compressed bytes go over the wire, never both, as
		/// chosen by the compressed flag.
		/// </summary>
		private const long serialVersionUID = 1L;

		private ProcessAllocationGraph allocationGraph;

		[NonSerialized]
		private bool compressed; // flag to indicate whether the data is compressed on not

		/// <summary>
		/// Compressed byte array.
		/// </summary>
		[NonSerialized]
		private byte[] compressedData;
		[NonSerialized]
		private int originalLength;

		public virtual ProcessAllocationGraph getAllocationGraph()
		{
			return allocationGraph;
		}

		public virtual void setAllocationGraph(ProcessAllocationGraph allocationGraph)
		{
			this.allocationGraph = allocationGraph;
		}

		public virtual bool isCompressed()
		{
			return compressed;
		}

		public virtual void setCompressed(bool compressed)
		{
			this.compressed = compressed;
		}

		public virtual byte[] getCompressedData()
		{
			return compressedData;
		}

		public virtual void setCompressedData(byte[] compressedData)
		{
			this.compressedData = compressedData;
		}

		public virtual int getOriginalLength()
		{
			return originalLength;
		}

		public virtual void setOriginalLength(int originalLength)
		{
			this.originalLength = originalLength;
		}

		/// <summary>
		/// Customized serialization/de-serialization, acts as an interface to handle serialized data properly.
		/// </summary>
		private void writeObject(ObjectOutputStream oos)
		{
			// The flag goes first, so the reader knows which fields follow.
			oos.writeObject(compressed);
			if (!compressed)
			{
				oos.writeObject(allocationGraph);
			}
			else
			{
				oos.writeObject(compressedData);
				// The original length goes with the compressed bytes so the reader can size the
				// buffer for decompression.
				oos.writeObject(originalLength);
			}
		}

		private void readObject(ObjectInputStream ois)
		{
			// The flag is read back as a general object and converted through its string form. The
			// read order must mirror writeObject.
			compressed = Convert.ToBoolean(Convert.ToString(ois.readObject()));
			if (compressed)
			{
				compressedData = (byte[]) ois.readObject();
				originalLength = Convert.ToInt32(Convert.ToString(ois.readObject()));
			}
			else
			{
				allocationGraph = (ProcessAllocationGraph) ois.readObject();
			}
		}
	}
}
