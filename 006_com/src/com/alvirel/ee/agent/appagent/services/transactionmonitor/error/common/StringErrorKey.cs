/*
 * Wraps one error-key string so that keys compare and hash by that string's value, making two
 * errors built from equal strings act as one key in hashed collections.
 */
using System.Text;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	using ErrorKey = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi.ErrorKey;

	public class StringErrorKey : ErrorKey
	{
		internal string errorKey;

		public StringErrorKey(string errorKey)
		{
			this.errorKey = errorKey;
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			// Requires the exact same runtime type, so a subclass instance never equals a plain
			// StringErrorKey even when the strings match.
			if (o == null || o.GetType() != this.GetType())
			{
				return false;
			}

			StringErrorKey that = (StringErrorKey) o;
			if (!errorKey.Equals(that.errorKey))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return errorKey.GetHashCode();
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("[as_errorkey:");
			sb.Append("'").Append(errorKey).Append("'");
			sb.Append("]");

			return sb.ToString();
		}
	}

}
