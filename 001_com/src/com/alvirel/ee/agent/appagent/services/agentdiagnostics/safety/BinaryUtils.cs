/*
 * Static helpers that test, set or clear bit i of a 16-bit value, each returning the result rather
 * than changing n.
 */
namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{
	public class BinaryUtils
	{
		public static bool isShortBitSet(short n, short i)
		{
			return (n & (1L << i)) != 0;
		}

		public static short setShortBit(short n, short i)
		{
			return (short)(n | (1 << i));
		}

		public static short clearShortBit(short n, short i)
		{
			return (short)(n & ~(1 << i));
		}
	}
}
