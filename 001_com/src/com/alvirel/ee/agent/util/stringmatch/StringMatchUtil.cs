/*
 * Sorts string match arrays by ascending match cost using one shared
 * StringMatchIncreasingCostComparator held in a static field.
 */
namespace com.alvirel.ee.agent.util.stringmatch
{
    using StringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;
    using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;

    public class StringMatchUtil
    {
        private static readonly System.Collections.Generic.IComparer<StringMatch> INCREASING_COST_COMPARATOR = new StringMatchIncreasingCostComparator();

        /// <summary>
        /// Sorts the StringMatch[] by increasing cost of string matching.
        /// </summary>
        public static void sortByIncreasingCost(StringMatch[] stringMatches)
        {
            // A null array returns at once and is not passed to CollectionHelper.sort; an empty
            // array is still passed.
            if (stringMatches == null)
            {
                return;
            }
            CollectionHelper.sort(stringMatches, INCREASING_COST_COMPARATOR);
        }
    }
}
