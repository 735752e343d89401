/*
 * Extracts a reference-type result from a method context; TResult is covariant.
 */
namespace AlviRel.Common.Detection
{
    internal interface IMethodContextExtractor<out TResult>
        where TResult : class
    {
        TResult Get(IMethodContext methodContext);
    }
}
