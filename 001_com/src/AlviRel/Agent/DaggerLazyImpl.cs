/*
 * Adapts a Func<T> to dagger.Lazy<T>; every get() call invokes the delegate again, with no
 * caching.
 */
namespace AlviRel.Agent
{
    using System;
    using dagger;

    internal class DaggerLazyImpl<T> : dagger.Lazy<T>
    {
        private readonly Func<T> _provider;
        public T get() => _provider();
        public DaggerLazyImpl(Func<T> provider)
        {
            _provider = provider;
        }
    }
}
