/*
 * Declares an empty internal class holding nothing but an empty parameterless constructor.
 */
namespace com.alvirel.ee.controller.api.dto.annotations
{
	internal class UseList
	{
		public UseList()
		{
		}
	}

}
