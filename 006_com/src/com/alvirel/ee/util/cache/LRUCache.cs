/*
 * Holds capacity and load-factor constants and a static byte array that stays null until assigned.
 * As const values, the constants are inlined into callers.
 */
namespace com.alvirel.ee.util.cache
{
	public class LRUCache
	{
		public const int INITIAL_CAPACITY = 1000;

		public const float LOAD_FACTOR = 0.75f;

		internal static byte[] data;
	}
}
