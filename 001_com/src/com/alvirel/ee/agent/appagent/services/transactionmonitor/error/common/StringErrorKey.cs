/*
 * An error key that compares by its string value and requires the two keys to have exactly the
 * same runtime type.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using System.Text;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{

	public class StringErrorKey : ErrorKey
	{
		/// <summary>
		/// Must be non-null, because Equals and GetHashCode call methods on it.
		/// </summary>
		internal string error;

		public StringErrorKey(string errorKey)
		{
			this.error = errorKey;
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			// The exact type check means a subclass instance never equals a plain StringErrorKey.
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}
			StringErrorKey that = (StringErrorKey)o;
			if (!this.error.Equals(that.error))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return this.error.GetHashCode();
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("StringErrorKey");
			// Produces text such as StringErrorKey[errorKey='Timeout'].
			builder.Append("[errorKey='").Append(this.error).Append('\'');
			builder.Append(']');
			return builder.ToString();
		}

	}
}
