/*
 * Declares a marker attribute that can only be applied to parameters and holds no data.
 */
namespace AlviRel.Annotations
{
    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    internal class SimpleOperationAttribute : System.Attribute
    {
    }
}
