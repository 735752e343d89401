using System;

using com.alvirel.ee.agent.appagent.services.bciengine;
using dagger.@internal;
using AlviRel.Common;

namespace com.alvirel.ee.agent.appagent.services.bciengine
{
    public sealed class NoopClassLoaderProvider_Factory: Factory<NoopClassLoaderProvider>, IServiceProvider<NoopClassLoaderProvider>
    {
        public NoopClassLoaderProvider_Factory() {
        }

        public NoopClassLoaderProvider Get() {
            return new NoopClassLoaderProvider();
        }

        public static Factory<NoopClassLoaderProvider> create() {
            return new NoopClassLoaderProvider_Factory();
        }
    }
}
