/*
 * Implements the class loader provider contract with no effect: checkClass does nothing and
 * getClassloader always returns null, so callers must cope with a null reference.
 */
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.services.bciengine
{

    public class NoopClassLoaderProvider : IClassLoaderProvider
    {
        public virtual WeakReference<ClassLoader> getClassloader(string className)
        {
            return null;
        }

        public virtual void checkClass(string className, ClassLoader classLoader)
        {
        }
    }
}
