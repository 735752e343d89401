/*
 * Declares a class-name lookup returning a wrapped weak reference to a ClassLoader, and a check
 * taking a name and a loader.
 */
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public interface IClassLoaderProvider
    {

        WeakReference<ClassLoader> getClassloader(string className);

        void checkClass(string className, ClassLoader classLoader);

    }
}
