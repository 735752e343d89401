/*
 * An error key whose identity is a single precomputed stack-trace hash. Two keys are equal exactly
 * when their hashes match, so distinct traces that collide share one key.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{

	public class StackTraceErrorKey : ErrorKey
	{

		private readonly int hashCode;

		public StackTraceErrorKey(int hashIn)
		{
			hashCode = hashIn;
		}

		public override bool Equals(object errorKey)
		{
			if (errorKey == this)
			{
				return true;
			}
			// The is test also accepts subclasses, so a subclass key with the same hash compares
			// equal.
			if (errorKey == null || !(errorKey is StackTraceErrorKey))
			{
				return false;
			}
			StackTraceErrorKey that = (StackTraceErrorKey)errorKey;
			return hashCode == that.hashCode;

		}

		public override int GetHashCode()
		{
			return hashCode;
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			// Produces text such as StackTraceErrorKey{hashCode=42}.
			builder.Append("StackTraceErrorKey");
			builder.Append("{hashCode=").Append(hashCode);
			builder.Append('}');
			return builder.ToString();
		}
	}
}
