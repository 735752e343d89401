namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{

	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;

	/// <summary>
	/// Utility functions used to create user facing strings for exit types.
	/// </summary>
	public class ExitTypeConfiguration
	{

		/// <summary>
		/// returns true if the exitType is CUSTOM or CUSTOM_ASYNC and the exitPointSubType has a different name than the exit type.
		/// </summary>
		public static bool isGenericExitType(TransactionExitPointType? exitType, string exitSubtype)
		{

			// A null exitType is read as the enum's default value here, but the name lookup below
			// reads Value and throws on null.
			if ((TransactionExitPointType.CUSTOM == exitType.GetValueOrDefault()) || (TransactionExitPointType.CUSTOM_ASYNC == exitType.GetValueOrDefault()))
			{

				if (exitSubtype != null)
				{
					// A subtype equal to the enum name of its own type is not treated as generic;
					// for example, a CUSTOM type with subtype "CUSTOM" gives false.
					return !exitSubtype.Equals(EnumHelper.getName<TransactionExitPointType>((int)exitType.Value, exitType));
				}
			}

			return false;
		}

		/// <summary>
		/// returns the user facing name described by <code>exitType</code> and <code>exitPointSubType</code>.
		/// </summary>
		public static string getExitTypeName(TransactionExitPointType? exitType, string exitSubtype)
		{
			// Generic custom exits show their subtype; all others show the enum name, which needs
			// a non-null exitType.
			if (isGenericExitType(exitType, exitSubtype))
			{
				return exitSubtype;
			}

			return EnumHelper.getName<TransactionExitPointType>((int)exitType.Value, exitType);
		}

	}

}
