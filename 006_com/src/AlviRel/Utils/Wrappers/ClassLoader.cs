/*
 * Resolves a type from its name by trying Type.GetType, then the calling, executing and entry
 * assemblies, and finally every assembly loaded in the current AppDomain; null comes back when
 * none knows the name.
 */
using System.Reflection;

namespace AlviRel.Utils.Wrappers
{
    using System;

    public class ClassLoader
    {
        private object obj;
        public ClassLoader()
        {

        }
        public ClassLoader(Object obj)
        {
            this.obj = obj;
        }

        public virtual Type loadClass(String className)
        {
            return
                Type.GetType(className)
                ?? Assembly.GetCallingAssembly().GetType(className)
                ?? Assembly.GetExecutingAssembly().GetType(className)
                ?? Assembly.GetEntryAssembly()?.GetType(className)
                ?? Find(className);
        }

        /// <summary>
        /// Returns the first match in the AppDomain's assembly order, so a name defined in two
        /// loaded assemblies resolves to whichever is listed first.
        /// </summary>
        private static Type Find(string className)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();

            foreach (var assembly in assemblies)
            {
                var typeInAssembly = assembly.GetType(className);
                if (typeInAssembly != null)
                {
                    return typeInAssembly;
                }
            }


            return null;

        }

    }
}
