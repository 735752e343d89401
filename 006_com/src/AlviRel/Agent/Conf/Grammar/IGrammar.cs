/*
 * Contract for one operation that returns an expanded form of the given text.
 */
namespace AlviRel.Agent.Conf.Grammar
{
    public interface IGrammar
    {
        string Expand(string text);
    }
}
