/*
 * Defines the system user and account names and the account id, plus a random UUID string
 * generated once when the class is first initialized.
 */
using System;

namespace com.alvirel.ee.controller.api.constants
{
	using UUIDUtils = com.alvirel.ee.util.uuid.UUIDUtils;

	internal class AuthUtil
	{

		public const string SYSTEM_USER_NAME = "system";
		public const string SYSTEM_ACCOUNT_NAME = "system";
		//Mirror of AuthUtil's SUPERUSER_ACCOUNT_ID
		public const string SYSTEM_ACCOUNT_ID = "1";
		[Obsolete] public static readonly string SYSTEM_PASSWORD = UUIDUtils.getRandomUUID();
	}
}
