/*
 * Identifies a transformation rule by an exit point id and a type string, which the custom exit
 * point interceptor later uses to look up a definition. Equality and hashing use both fields, so
 * two contexts match only when the id and the type both agree.
 */
using com.alvirel.ee.agent.appagent.services.bciengine.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint
{

	public class ExitPointRuleContext : ATransformationRuleContext
	{

		private long exitPointID;
		private string exitPointType;

		public ExitPointRuleContext(long exitPointID, string exitPointType)
		{
			this.exitPointID = exitPointID;
			this.exitPointType = exitPointType;
		}

		public virtual long getExitPointID()
		{
			return exitPointID;
		}

		public virtual string getExitPointType()
		{
			return exitPointType;
		}

		public virtual void setExitPointType(string exitPointType)
		{
			this.exitPointType = exitPointType;
		}

		protected internal override bool _equals(ATransformationRuleContext other)
		{
			// Assumes other is an ExitPointRuleContext, since the cast throws otherwise. A null
			// exitPointType on this instance throws at the Equals call below.
			ExitPointRuleContext that = (ExitPointRuleContext) other;

			if (exitPointID != that.exitPointID)
			{
				return false;
			}

			if (!exitPointType.Equals(that.exitPointType))
			{
				return false;
			}
			return true;
		}

		protected internal override int _hashCode()
		{
			// Folds the high 32 bits of the id into the low bits before combining with the type
			// hash; for example, id 0x100000001 gives 1 ^ 1 = 0, and the result is then 31 * 0 +
			// the type's hash.
			int result = (int)(exitPointID ^ ((long)((ulong)exitPointID >> 32)));
			result = 31 * result + exitPointType.GetHashCode();
			return result;
		}
	}

}
