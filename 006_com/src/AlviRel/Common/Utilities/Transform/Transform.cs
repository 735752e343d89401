/*
 * Delegate mapping one TInput to a TRet; the result type parameter comes first.
 */
namespace AlviRel.Common.Utilities.Transform
{
    internal delegate TRet Transform<TRet, TInput>(TInput item);
}
