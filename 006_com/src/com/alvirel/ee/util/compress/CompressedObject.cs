/*
 * Holds a compressed byte array together with its compressed length and the length of the data
 * before compression, exposed through plain getters and setters.
 */
namespace com.alvirel.ee.util.compress
{

	public class CompressedObject
	{
		private int compressedLength;
		private int originalLength;
		private byte[] compressedBytes;


		/// <summary>
		/// Keeps the array reference as given; nothing checks that compressedLength matches
		/// compressedBytes.Length.
		/// </summary>
		public CompressedObject(int originalLength, int compressedLength, byte[] compressedBytes)
		{
			this.originalLength = originalLength;
			this.compressedLength = compressedLength;
			this.compressedBytes = compressedBytes;
		}

		public virtual int getOriginalLength()
		{
			return originalLength;
		}

		public virtual void setOriginalLength(int originalLength)
		{
			this.originalLength = originalLength;
		}

		public virtual int getCompressedLength()
		{
			return compressedLength;
		}

		public virtual void setCompressedLength(int compressedLength)
		{
			this.compressedLength = compressedLength;
		}

		/// <summary>
		/// Returns the stored array itself, so changes a caller makes show through here.
		/// </summary>
		public virtual byte[] getCompressedBytes()
		{
			return compressedBytes;
		}

		public virtual void setCompressedBytes(byte[] stringBytes)
		{
			compressedBytes = stringBytes;
		}
	}

}
