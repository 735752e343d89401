/*
 * Error key identified by the list of class names of its causes, which are appended through
 * addCause. Equality compares those lists, and the hash code is computed from them once and then
 * cached in context, where -1 means not yet computed.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error
{
	using System.Collections.Generic;
	using System.Text;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
	using com.alvirel.ee.util.reflect;
	using CollectionEquality = com.alvirel.ee.util.collections.vd;
	using CollectionUtils = com.alvirel.ee.util.collections.vx;
	using HashCodeContext = com.alvirel.ee.transactiondefinition.config.xml.webservices.ck.ace;
	using CustomActivityNamingRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule;
	using PercentileText = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha;

	public class ThrowableErrorKey : ErrorKey
	{
		private IList<string> causes;
		private HashCodeContext context;

		public ThrowableErrorKey()
		{
			int value = -1;
			this.context.HashCodeCache = value;
			causes = new List<string>(5);
		}

		/// <summary>
		/// Stores only the runtime type's class name, so two causes of the same type add equal
		/// entries; t must not be null.
		/// </summary>
		public virtual void addCause(object t)
		{
			causes.Add(ClassUtil.getClassName(t.GetType()));
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}

			// A subclass instance never equals a ThrowableErrorKey, because the runtime types must
			// match exactly.
			if (null != o && GetType() == o.GetType())
			{
				return CollectionEquality.i<string>(this.causes, ((ThrowableErrorKey) o).causes) ? true : false;
			}
			else
			{
				return false;
			}
		}

		public override int GetHashCode()
		{
			// addCause does not reset this cache, so all causes should be added before the key is
			// hashed or placed in a hash table.
			if (this.context.HashCodeCache == -1)
			{
				this.context.HashCodeCache = CollectionUtils.xc<string>(this.causes);
			}
			return this.context.HashCodeCache;
		}

		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.Append(CustomActivityNamingRule.u(4L, 3, 1655671870, 15L));
			sb.Append(PercentileText.p(9L, 6, 1859159176)).Append(CollectionUtils.xv<string>(causes));
			sb.Append(']');
			return sb.ToString();
		}
	}
}
