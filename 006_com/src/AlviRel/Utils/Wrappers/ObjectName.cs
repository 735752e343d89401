/*
 * ObjectName accepts a name in its constructor but stores nothing, so no two instances differ in
 * content.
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
