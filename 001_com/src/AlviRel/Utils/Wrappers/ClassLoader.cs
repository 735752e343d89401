/*
 * Resolves a type name to a System.Type by trying several lookups in turn, falling back to a scan
 * of every assembly loaded in the current AppDomain.
 */
using System;
using System.Reflection;

namespace AlviRel.Utils.Wrappers
{
    public class ClassLoader
    {
        public ClassLoader()
        {

        }

        public ClassLoader(object obj)
        {
            this.obj = obj;
            return;
        }
        public virtual System.Type loadClass(string className)
        {
            // The first non-null result wins; GetEntryAssembly can return null, so it is called
            // through the null-conditional operator before Find runs.
            return Type.GetType(className) ?? Assembly.GetCallingAssembly().GetType(className) ?? Assembly.GetExecutingAssembly().GetType(className) ?? Assembly.GetEntryAssembly()?.GetType(className) ?? Find(className);
        }

        private static Type Find(string className)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var type = assembly.GetType(className);
                if (type != null)
                    return type;
            }
            // Find returns the first match in the AppDomain's assembly order, or null when no
            // loaded assembly defines the name.
            return null;
        }

        private object obj = null;
    }
}
