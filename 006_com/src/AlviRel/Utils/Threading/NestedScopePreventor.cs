using System;

namespace AlviRel.Utils.Threading
{
    /// <summary>
    ///     This class makes sure we don't have nesting calls to transaction registry
    /// </summary>
    internal class NestedScopePreventor
    {
        /// <summary>
        /// ThreadStatic, so every thread gets its own counter; the field starts null on each new
        /// thread.
        /// </summary>
        [ThreadStatic] private static PreventNestingScope _prevent_nesting_scope;

        /// <summary>
        /// Created on first use for each thread.
        /// </summary>
        public static PreventNestingScope PreventNestingScope =>
            _prevent_nesting_scope ?? (_prevent_nesting_scope = PreventNestingScope.Create());
    }
}
