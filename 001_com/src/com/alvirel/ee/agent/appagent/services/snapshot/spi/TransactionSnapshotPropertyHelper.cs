/*
 * Turns a raw setting string into a three-way value by comparing it through
 * StringOperations.eqIgnoresCase with the enabled, partial and full-disable strings in that order;
 * the first match wins, and any other string returns the caller's default unchanged.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.spi
{
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

	public abstract class TransactionSnapshotPropertyHelper
	{
		public static TransactionSnapshotProperty.Config3WayValue? get3WayConfigValue(string externalName, TransactionSnapshotProperty.Config3WayValue? defaultValue)
		{
			if (StringOperations.eqIgnoresCase(TransactionSnapshotProperty.ENABLED_PROP_VALUE, externalName))
			{
				return TransactionSnapshotProperty.Config3WayValue.ENABLED;
			}
			else if (StringOperations.eqIgnoresCase(TransactionSnapshotProperty.PARTIAL_DISABLE_PROP_VALUE, externalName))
			{
				return TransactionSnapshotProperty.Config3WayValue.PARTIAL_DISABLE;
			}
			else if (StringOperations.eqIgnoresCase(TransactionSnapshotProperty.FULL_DISABLE_PROP_VALUE, externalName))
			{
				return TransactionSnapshotProperty.Config3WayValue.FULL_DISABLE;
			}
			// For example, "off" matches none of the three and yields defaultValue.
			return defaultValue;
		}
	}
}
