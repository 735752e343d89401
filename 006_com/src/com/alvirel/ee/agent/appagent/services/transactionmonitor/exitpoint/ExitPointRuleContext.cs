/*
 * Carries an exit point's id and type as a transformation rule context. Both equality and the hash
 * code are built from the same pair, so matching pairs compare equal. The type can be changed with
 * a setter, which also changes the hash code.
 */
using com.alvirel.ee.agent.appagent.services.bciengine.spi;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint
{
	public class ExitPointRuleContext : ITransformationRuleContext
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

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			// Compares exact runtime types, so a subclass instance never equals a base instance.
			if (o == null || !(this.GetType() == o.GetType()))
			{
				return false;
			}

			ExitPointRuleContext that = (ExitPointRuleContext) o;

			// Needs a non-null type, since Equals is called on it.
			return exitPointID == that.exitPointID && exitPointType.Equals(that.exitPointType);
		}

		public override int GetHashCode()
		{
			// Folds the 64-bit id into an int and then mixes in the type's hash with multiplier
			// 31.
			int result = (int)(exitPointID ^ (Number.UnsignedRightShift(exitPointID, 32)));
			result = 31 * result + exitPointType.GetHashCode();
			return result;
		}
	}
}
