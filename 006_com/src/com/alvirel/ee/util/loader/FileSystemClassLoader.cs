/*
 * A ClassLoader subclass that stores the loader and logger passed to its constructor;
 * refreshExtensionDirectory and parseAndAddClassPath have empty bodies.
 */
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using ClassLoader = AlviRel.Utils.Wrappers.ClassLoader;

namespace com.alvirel.ee.util.loader {
    public class FileSystemClassLoader : ClassLoader {
        private AlviRel.Utils.Wrappers.ClassLoader kernelExtClassLoader;
        private ILogger logger;

        public FileSystemClassLoader(ClassLoader kernelExtClassLoader, ILogger logger) {
            this.kernelExtClassLoader = kernelExtClassLoader;
            this.logger = logger;
        }

        public virtual void refreshExtensionDirectory() {
            // Not used in .NET agent
        }

        public virtual void parseAndAddClassPath(string classPath, bool p, string libDir, bool p_2) {
            // Not used in .NET agent
        }
    }

}
