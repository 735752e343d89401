/*
 * Declares an empty interface that carries no members to implement.
 */
namespace AlviRel.Utils.Wrappers
{
    public interface Serializable { }
}
