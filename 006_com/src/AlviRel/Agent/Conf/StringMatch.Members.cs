namespace AlviRel.Agent.Conf
{
    public sealed partial class StringMatch
    {
        /// <summary>
        /// A rule built from text alone is an exact-equality test.
        /// </summary>
        public StringMatch(string text) : this(text, StringMatchType.Equals)
        {
        }

        public StringMatch(string text, StringMatchType matchType) : this()
        {
            Text = text;
            MatchType = matchType;
        }
    }
}
