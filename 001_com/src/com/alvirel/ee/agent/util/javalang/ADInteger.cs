using System;

namespace com.alvirel.ee.agent.util.javalang
{
	/// <summary>
	/// We need to form our own integer here since .Core Integer is a Value Type and cannot be
	/// passed by reference. Also, our usage of <see cref="System.Threading.Interlocked"/> or other
	/// thread safe constructs will get complex.
	/// </summary>
	public sealed class ADInteger
	{
		/// <summary>
		/// Plain field without Interlocked, so the increment and swap methods are not atomic across
		/// threads.
		/// </summary>
		private int value;

		public ADInteger(int value)
		{
			this.value = value;
		}

		public int get()
		{
			return value;
		}

		public void increment()
		{
			++value;
		}

		public int incrementAndGet()
		{
			return ++value;
		}

		public int getAndIncrement()
		{
			return value++;
		}

		public int decrementAndGet()
		{
			return --value;
		}

		public int getAndDecrement()
		{
			return value--;
		}

		public int getAndSet(int newValue)
		{
			int temp = value;
			value = newValue;
			return temp;
		}

		public override bool Equals(object @object)
		{
			if (@object == null || !(@object is ADInteger))
			{
				return false;
			}

			var toValidate = (ADInteger) @object;
			return value == toValidate.value;
		}

		/// <summary>
		/// Hash depends on a mutable value; changing it while stored in a hashed collection loses
		/// the entry.
		/// </summary>
		public override int GetHashCode()
		{
			return value;
		}
		
		public override string ToString()
		{
			return Convert.ToString(value);
		}
	}

}
