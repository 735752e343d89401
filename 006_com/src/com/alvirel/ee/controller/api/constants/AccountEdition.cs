using System;

namespace com.alvirel.ee.controller.api.constants
{
	/// <summary>
	/// The edition that the account is associated with.
	/// </summary>

	/// <summary>
	/// This enum is for both version 4.2 and 1.0 controllers. It's ordinal is also stored in the db, so it needs to stay like this. 
	/// * </p>It is worth noting that previous to 4.2 AccountEdition's were being stored in the db as strings since they were not in order.
	/// </summary>
	internal enum AccountEdition
	{

		/// <summary>
		/// LITE is pinned to 0 and each later member counts up, so STANDARD is 1 and AZURE_LITE is
		/// 6. Removing an obsolete member would shift every stored ordinal after it.
		/// </summary>
		LITE =0,
		[Obsolete]
		STANDARD,
		ENTERPRISE,
		ENTERPRISE_TRIAL,
        [Obsolete]
        AZURE_PRO_TRIAL,
		AZURE_PRO,
		AZURE_LITE
	}
}
