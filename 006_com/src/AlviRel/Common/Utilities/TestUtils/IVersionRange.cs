/*
 * Interface with one read-write string property, Versions.
 */
namespace AlviRel.Common.Utilities.TestUtils
{
    internal interface IVersionRange
    {
        string Versions { get; set; }
    }
}
