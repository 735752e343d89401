/*
 * Declares an empty internal class with no fields or methods.
 */
namespace com.alvirel.ee.events
{
	internal class ProtocolBufferDataGathererConfigs
	{
	}
}
