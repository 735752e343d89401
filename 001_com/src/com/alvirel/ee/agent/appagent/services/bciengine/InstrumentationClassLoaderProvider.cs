/*
 * Records the class loader of one target class, named at construction, the first time checkClass
 * sees that class name. It then returns the same weak reference for whatever class name is asked
 * for.
 */
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.services.bciengine
{
    public class InstrumentationClassLoaderProvider : IClassLoaderProvider
    {
        internal static readonly ILogger logger =
                                        new LazyLogger("com.alvirel.ClassLoaderProvider");

        /// <summary>
        /// Volatile so that a value set in checkClass is seen by other threads. It stays null until
        /// the target class is seen, and is held weakly so it does not keep the loader alive.
        /// </summary>
        private volatile WeakReference<ClassLoader> classLoaderWeakReference;

        private readonly string targetClassName;

        public InstrumentationClassLoaderProvider(string targetClassName)
        {
            this.targetClassName = targetClassName;
        }

        /// <summary>
        /// The className argument is ignored; before the target class is checked this returns null.
        /// </summary>
        public virtual WeakReference<ClassLoader> getClassloader(string className)
        {
            return classLoaderWeakReference;
        }

        public virtual void checkClass(string className, ClassLoader classLoader)
        {
            // Only the first match is recorded, so a later loader of the same class name does not
            // replace it.
            if (classLoaderWeakReference == null && targetClassName.Equals(className))
            {
                logger.Info($"Class loader found for [{className}]");
                classLoaderWeakReference = new WeakReference<ClassLoader>(classLoader);
            }
        }
    }
}
