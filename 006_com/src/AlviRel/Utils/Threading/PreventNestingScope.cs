/*
 * Counts open Enter calls. Enter adds one and returns the same object for a using block, Dispose
 * subtracts one, and IsNested stays true while any scope is open.
 */
using System;

namespace AlviRel.Utils.Threading
{
    internal class PreventNestingScope : IDisposable
    {
        private int _NestingCount;

        public bool IsNested => _NestingCount != 0;

        private PreventNestingScope()
        {
        }

        public static PreventNestingScope Create()
        {
            return new PreventNestingScope();
        }

        public PreventNestingScope Enter()
        {
            _NestingCount += 1;
            return this;
        }

        public void Dispose()
        {
            _NestingCount -= 1;
        }
    }
}
