/*
 * Exposes UUIDUtils random UUID generation as a string through a static method.
 */
using com.alvirel.ee.util.uuid;

namespace com.alvirel.ee.agent.util.uuid
{

	public class UUIDPool
	{

		public static string getRandomUUID()
		{
			return UUIDUtils.getRandomUUID();
		}

	}

}
