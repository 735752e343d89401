/*
 * Pairs a class loader with a class name in binary form using slashes, as the value class filters
 * match against. The constructor sets both fields, and reset overwrites them, so one instance can
 * be reused for several classes.
 */
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.util.reflect;
using System;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.bciengine.spi.filters
{
    public class BasicClassInfo
    {
        private ClassLoader loader;
        // The original fully-qualified class name in binary form

        private String className;

        /// <summary>
        /// The name is stored as given, so callers must already pass the slash form.
        /// </summary>
        public BasicClassInfo(ClassLoader loader, String className)
        {
            this.loader = loader;
            this.className = className;
        }

        public ClassLoader getLoader()
        {
            return loader;
        }

        public String getClassName()
        {
            return className;
        }

        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Only the class name appears in the text; the loader is left out.
            sb.Append("className='").Append(className).Append('\'');
            return sb.ToString();
        }

        public void reset(Type clazz, Object module)
        {
            loader = ReflectionUtilityCommon.getClassLoader(clazz);
            // Dots become slashes, e.g. a.b.C becomes a/b/C; the module argument is never read.
            className = ReflectionUtility.getClassName(clazz).Replace('.', '/');
        }
    }
}
