/*
 * Identifies an exception by the ordered list of type names of the exception and its causes.
 * Equality compares those lists, and the hash is computed once from them and cached.
 */
using System.Collections.Generic;
using System.Text;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.reflect;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
	/// <summary>
	/// Custom key to identify the Throwables. 
	/// Hash code is calculated from the class names of the Throwable and its causes.
	/// </summary>
	public class ThrowableErrorKey : ErrorKey
	{
		private IList<string> cause;

		/// <summary>
		/// -1 marks the hash as not yet computed. A list whose hash is itself -1 is recomputed on
		/// every call.
		/// </summary>
		private int hashCode = unchecked((int)0xFFFFFFFF);

		public ThrowableErrorKey()
		{
			cause = new List<string>(5);
		}

		public virtual void addCause(object t)
		{
			// Stores only the type name, so two distinct exceptions with the same chain of types
			// produce equal keys.
			cause.Add(ReflectionUtilityCommon.getName(t.GetType()));
		}

		public override bool Equals(object o)
		{

			if (this == o)
			{
				return true;
			}
			// Requires an exact type match, so a subclass instance never equals a plain
			// ThrowableErrorKey.
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}

			ThrowableErrorKey that = (ThrowableErrorKey) o;

			if (!EqualsUtil.safeCompareCollections(this.cause, that.cause))
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			// The cached value is not refreshed by later addCause calls. All causes must be added
			// before the key is first hashed, as makeErrorKey in ThrowableDelegate does.
			if (hashCode == unchecked((int)0xFFFFFFFF))
			{
				hashCode =  CollectionHelper.getJavaAlgorithmCollectionHashCode(cause);
			}
			return hashCode;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("ErrorKey");
			sb.Append("[cause=").Append(CollectionHelper.collectionToString(cause));
			sb.Append(']');
			return sb.ToString();
		}
	}
}
