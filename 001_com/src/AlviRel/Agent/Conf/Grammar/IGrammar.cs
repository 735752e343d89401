namespace AlviRel.Agent.Conf.Grammar
{
    /// <summary>
    /// Implementations return the text after grammar expansion.
    /// </summary>
    public interface IGrammar
    {
        /// <summary>
        /// Expand the grammar.
        /// </summary>
        string Expand(string text);
    }
}
