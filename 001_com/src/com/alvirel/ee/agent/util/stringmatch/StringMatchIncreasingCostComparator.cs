/*
 * Orders string matches by a fixed cost per match type, from NOT_EMPTY at 1 up to REGEX at 7, so
 * cheaper checks sort first. Null matches sort after all non-null ones. A type missing from the
 * table costs int.MaxValue, which places it after every listed type.
 */
namespace com.alvirel.ee.agent.util.stringmatch
{
    using StringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;
    using StringMatchType = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatchType;
    using com.alvirel.ee.util.csspecific.collections;

    public class StringMatchIncreasingCostComparator : System.Collections.Generic.IComparer<StringMatch>
    {
        private readonly ADMap<StringMatchType?, int?> typeCostMap = new ADHashMap<StringMatchType?, int?>();

        public StringMatchIncreasingCostComparator()
        {
            typeCostMap.put(StringMatchType.NOT_EMPTY, 1);
            typeCostMap.put(StringMatchType.STARTSWITH, 2);
            typeCostMap.put(StringMatchType.ENDSWITH, 3);
            typeCostMap.put(StringMatchType.EQUALS, 4);
            typeCostMap.put(StringMatchType.CONTAINS, 5);
            typeCostMap.put(StringMatchType.INLIST, 6);
            typeCostMap.put(StringMatchType.REGEX, 7);
        }

        private int getPriority(StringMatchType? stringMatchType)
        {
            int? priority = typeCostMap.get(stringMatchType);
            // Any match type not entered in the constructor takes this branch.
            if (priority == null)
            {
                return int.MaxValue;
            }
            return priority.Value;
        }

        public int Compare(StringMatch match1, StringMatch match2)
        {
            if (match1 == null && match2 == null)
            {
                return 0;
            }
            if (match1 == null)
            {
                return 1;
            }
            if (match2 == null)
            {
                return -1;
            }
            int p1 = getPriority(match1.getMatchType());
            int p2 = getPriority(match2.getMatchType());
            // Equal costs give 0, so two EQUALS matches compare as equal. For example, STARTSWITH
            // (2) against REGEX (7) returns -1, and REGEX against STARTSWITH returns 1.
            if (p1 == p2)
            {
                return 0;
            }
            // After the equality check above, >= here acts as >.
            if (p1 >= p2)
            {
                return 1;
            }
            return -1;
        }
    }
}
