/*
 * Declares an Instrumentation class with only a public parameterless constructor.
 */
namespace AlviRel.Utils.Wrappers
{
    public class Instrumentation
    {
        public Instrumentation()
        {
        }
    }
}
