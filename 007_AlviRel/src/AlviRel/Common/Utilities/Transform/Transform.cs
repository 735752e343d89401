/*
 * A generic delegate that maps one input item to a result value.
 */
namespace AlviRel.Common.Utilities.Transform
{
    internal delegate TRet Transform<TRet, TInput>(TInput item);
}
