/*
 * Holds one shared lazily created logger under a fixed setter category.
 */
using AlviRel.Log;

namespace AlviRel.Common.Utilities.Delegates
{

    internal static class SetterLogger
    {
        internal static readonly LazyLogger Log = new LazyLogger($"AlviRel.Utils.Delegates.Setter");
    }
}
