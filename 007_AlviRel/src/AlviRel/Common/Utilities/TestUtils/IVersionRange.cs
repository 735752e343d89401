
/*
 * Holds a settable version range as a single string.
 */
namespace AlviRel.Common.Utilities.TestUtils
{
    interface IVersionRange
    {
        string Versions { get; set; }
    }
}
