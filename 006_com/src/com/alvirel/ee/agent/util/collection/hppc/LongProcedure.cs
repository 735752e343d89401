/*
 * Callback taking a single long; LongContainer.forEach applies it and then returns it.
 */
namespace com.alvirel.ee.agent.util.collection.hppc
{
	internal interface LongProcedure
	{
		void apply(long paramLong);
	}

}
