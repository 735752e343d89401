/*
 * Abstract base that pushes key/value metadata into a logging library's context through two
 * delegates, one to set a value and one to remove it. A subclass supplies the delegates either in
 * the constructor or later through SetMethods. Initialize must run after both are set: it throws
 * ArgumentException otherwise, and it returns whether an assembly with the given name, at or above
 * the minimum version, is loaded in the current AppDomain. Inject and Remove pass key.ToString()
 * to the delegates.
 */
using System;
using System.Linq;
using System.Reflection;
using AlviRel.Log;

namespace AlviRel.Agent.Injectors.Log
{
    internal abstract class LogMetadataInjectorBase : ILogMetadataInjector
    {
        private readonly LazyLogger _log;
        private readonly string _assemblyName;
        private readonly Version _minSupportedVersion;

        private Action<string, string> _setContextMethod;
        private Action<string> _removeContextMethod;

        protected LogMetadataInjectorBase(
            LazyLogger log,
            string assemblyName,
            Version minSupportedVersion,
            Action<string, string> setContextMethod,
            Action<string> removeContextMethod) : this(log, assemblyName, minSupportedVersion)
        {
            _setContextMethod = setContextMethod;
            _removeContextMethod = removeContextMethod;
        }

        /// <summary>
        /// Leaves both delegates null, so a subclass using this overload must call SetMethods
        /// before Initialize.
        /// </summary>
        protected LogMetadataInjectorBase(LazyLogger log, string assemblyName, Version minSupportedVersion)
        {
            _log = log;
            _assemblyName = assemblyName;
            _minSupportedVersion = minSupportedVersion;
        }

        protected void SetMethods(
            Action<string, string> setContextMethod,
            Action<string> removeContextMethod)
        {
            _setContextMethod = setContextMethod;
            _removeContextMethod = removeContextMethod;
        }

        public bool Initialize()
        {
            if (_setContextMethod == null || _removeContextMethod == null)
                throw new ArgumentException("Set or Remove context methods are null.");

            var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();

            var isAssemblyLoaded = loadedAssemblies.Any(a =>
                a.GetName().Name == _assemblyName && a.GetName().Version >= _minSupportedVersion);

            var infoMsg = isAssemblyLoaded ? "found" : "not found";
            _log.Info($"Assembly {_assemblyName} {infoMsg} for log metadata injection");
            // Lists each loaded assembly as "name, version" on its own indented line, which helps
            // show why a lookup failed.
            _log.Trace($"Loaded assemblies:" + Environment.NewLine + "  " + string.Join(Environment.NewLine + "  ",
                           loadedAssemblies.Select(a => a.GetName().Name + ", " + a.GetName().Version).ToArray()));
            
            return isAssemblyLoaded;
        }

        public void Inject(LogMetadataKey key, string metadata)
        {
            _log.Trace($"Injecting metadata, key = {key}, metadata = {metadata}");
            // Invokes the delegate without consulting Initialize's result, so callers decide
            // whether to inject after a false return.
            _setContextMethod.Invoke(key.ToString(), metadata);
        }

        public void Remove(LogMetadataKey key)
        {
            _log.Trace($"Removing metadata, key = {key}");
            _removeContextMethod.Invoke(key.ToString());
        }
    }
}
