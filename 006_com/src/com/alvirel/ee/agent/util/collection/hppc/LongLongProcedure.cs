/*
 * Callback taking a key and a value; LongLongAssociativeContainer.forEach applies it.
 */
namespace com.alvirel.ee.agent.util.collection.hppc
{
	internal interface LongLongProcedure
	{
		void apply(long paramLong1, long paramLong2);
	}
}
