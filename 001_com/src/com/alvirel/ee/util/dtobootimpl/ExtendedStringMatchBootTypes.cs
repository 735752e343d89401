/*
 * Holds string names for match types and decides whether a name is one of the extended
 * comparisons, such as range, ordering or regex value, rather than a basic string match.
 */
namespace com.alvirel.ee.util.dtobootimpl;

using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;

public class ExtendedStringMatchBootTypes
{
    public const string STARTSWITH = "STARTSWITH";
    public const string ENDSWITH = "ENDSWITH";
    public const string CONTAINS = "CONTAINS";
    public const string EQUALS = "EQUALS";
    public const string REGEX = "REGEX";
    public const string INLIST = "INLIST";
    public const string RANGE = "RANGE";
    public const string LT = "LT";
    public const string GT = "GT";
    public const string GE = "GE";
    public const string LE = "LE";
    public const string REGEX_VALUE = "REGEX_VALUE";

    public const string NOT_EMPTY = "NOT_EMPTY";

    /// <summary>
    /// Each basic StringMatchBootType name is held twice, in its ToString form and in lower case.
    /// </summary>
    private static readonly ADHashSet<string> stringMatchTypeKeys = new ADHashSet<string>(CollectionHelper.asList(StringMatchBootType.STARTSWITH.ToString(), StringMatchBootType.ENDSWITH.ToString(), StringMatchBootType.CONTAINS.ToString(), StringMatchBootType.EQUALS.ToString(), StringMatchBootType.REGEX.ToString(), StringMatchBootType.INLIST.ToString(), StringMatchBootType.NOT_EMPTY.ToString(), StringMatchBootType.STARTSWITH.ToString().ToLower(), StringMatchBootType.ENDSWITH.ToString().ToLower(), StringMatchBootType.CONTAINS.ToString().ToLower(), StringMatchBootType.EQUALS.ToString().ToLower(), StringMatchBootType.REGEX.ToString().ToLower(), StringMatchBootType.INLIST.ToString().ToLower(), StringMatchBootType.NOT_EMPTY.ToString().ToLower()));

    /// <summary>
    /// Only these six names count as extended; unlike the set above, no lower-case forms are added
    /// here.
    /// </summary>
    private static readonly ADHashSet<string> extendedKeys = new ADHashSet<string>(CollectionHelper.asList(RANGE, LT, GT, GE, LE, REGEX_VALUE));

    public static bool isExtendedStringMatchType(string str)
    {
        // Input that StringOperations.isEmpty flags returns false without a lookup.
        if (StringOperations.isEmpty(str))
        {
            return false;
        }

        return extendedKeys.contains(str);
    }
}
