/*
 * MemoryUsage carries no data; its only member is an empty parameterless constructor.
 */
namespace AlviRel.Utils.Wrappers
{
    public class MemoryUsage
	{
		public MemoryUsage()
        {

        }
    }
}
