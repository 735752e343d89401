/*
 * Declares an internal MemoryUsage class with no fields or methods.
 */
namespace AlviRel.Utils.Wrappers
{
    class MemoryUsage
    {
    }
}
