/*
 * Declares a name type whose constructor accepts a string but stores nothing.
 */
namespace AlviRel.Utils.Wrappers
{
    public class ObjectName
    {
        public ObjectName(string name)
        {
        }
    }
}
