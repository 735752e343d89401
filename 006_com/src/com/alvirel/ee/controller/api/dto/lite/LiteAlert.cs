/*
 * Declares an empty internal class whose single member is a constructor that does nothing.
 */
namespace com.alvirel.ee.controller.api.dto.lite
{
	internal class LiteAlert
	{
		public LiteAlert()
		{
		}
	}

}
