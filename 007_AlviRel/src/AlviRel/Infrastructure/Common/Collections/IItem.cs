/*
 * The minimal contract for a collection item: a readable Name.
 */
namespace AlviRel.Infrastructure.Common.Collections
{
    public interface IItem
    {
        string Name { get; }
    }
}
