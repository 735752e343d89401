/*
 * Stores one ExitCallInfo per exit point. Generic exit types are keyed by their subtype string in
 * a concurrent map. All other types go in an array slot indexed by the enum's integer value. set
 * and get use the same test, so a value is always read back from the store it was written to.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
	public class ExitCallInfoMap
	{
		private readonly ExitCallInfo[] valuesByExitType;
		private readonly ADConcurrentHashMap<string, ExitCallInfo> valuesByExitSubtype;
		
		public ExitCallInfoMap()
		{
			// The array has one slot per enum value, which assumes the values run from 0 to count
			// minus 1.
			valuesByExitType = ArrayUtilsHelper.createArray<ExitCallInfo>(typeof(ExitCallInfo), EnumHelper.getValuesCount(typeof(TransactionExitPointType)));
			valuesByExitSubtype = new ADConcurrentHashMap<string, ExitCallInfo>();
		}

		public virtual void set(TransactionExitPointType? exitType, string exitSubtype, ExitCallInfo value)
		{
			if (ExitTypeConfiguration.isGenericExitType(exitType, exitSubtype))
			{
				valuesByExitSubtype.put(exitSubtype, value);
			}
			else
			{
				// A null exitType that is not generic makes .Value throw
				// InvalidOperationException.
				valuesByExitType[(int)exitType.Value] = value;
			}
		}

		public virtual ExitCallInfo get(TransactionExitPointType? exitType, string exitSubtype)
		{
			if (ExitTypeConfiguration.isGenericExitType(exitType, exitSubtype))
			{
				return valuesByExitSubtype.get(exitSubtype);
			}
			
			return valuesByExitType[(int)exitType.Value];
		}
	}
}
