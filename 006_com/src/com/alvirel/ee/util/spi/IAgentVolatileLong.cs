/*
 * A long holder with get, set, and pre- and post-increment and decrement.
 */
namespace com.alvirel.ee.util.spi
{
	internal interface IAgentVolatileLong
	{
		long get();
		void set(long newValue);
		long postIncrement();
		long preIncrement();
		long postDecrement();
		long preDecrement();
	}
}
