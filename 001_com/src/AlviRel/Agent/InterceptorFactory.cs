using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AlviRel.Agent.Interceptors;

namespace AlviRel.Agent
{
    using Log;

    /// <summary>
    /// Hands out interceptors by the names the instrumentation assigns: each interceptor class
    /// declares its name in a static Name member or answers it from getName(). Cached interceptors keep per-call state and are
    /// pooled, singletons registered by the rule appliers are shared, and the others are created once
    /// and shared.
    /// </summary>
    public partial class InterceptorFactory
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.InterceptorFactory");
        private const string NoDependencyNamespace = ".NoDependency.";

        private readonly Lazy<Dictionary<string, Type>> _types;
        private readonly ConcurrentDictionary<string, IInterceptor> _shared = new ConcurrentDictionary<string, IInterceptor>();
        private readonly ConcurrentDictionary<Type, ConcurrentBag<IInterceptor>> _pools = new ConcurrentDictionary<Type, ConcurrentBag<IInterceptor>>();
        private readonly ConcurrentDictionary<string, bool> _unknown = new ConcurrentDictionary<string, bool>();

        public InterceptorFactory(bool fullNoDependencyMode)
            : this(LoadableTypes(typeof(InterceptorFactory).Assembly), fullNoDependencyMode)
        {
        }

        /// <summary>
        /// The names are read at first use, once the kernel has set up the services that an
        /// interceptor created to answer its name takes in its constructor.
        /// </summary>
        internal InterceptorFactory(IEnumerable<Type> types, bool fullNoDependencyMode)
        {
            _types = new Lazy<Dictionary<string, Type>>(() => NamedTypes(types, fullNoDependencyMode));
        }

        /// <summary>
        /// Where two classes declare one name, the one in a NoDependency namespace serves in full
        /// no-dependency mode and the other one otherwise.
        /// </summary>
        private static Dictionary<string, Type> NamedTypes(IEnumerable<Type> types, bool fullNoDependencyMode)
        {
            var named = new Dictionary<string, Type>();
            foreach (var type in types)
            {
                if (type.IsAbstract || type.IsInterface || !typeof(IInterceptor).IsAssignableFrom(type))
                {
                    continue;
                }
                // A class without a static Name answers it from getName().
                string name = DeclaredName(type) ?? Create(type)?.getName();
                if (name == null)
                {
                    continue;
                }
                bool noDependency = (type.Namespace + ".").Contains(NoDependencyNamespace);
                if (!named.TryGetValue(name, out var existing) || noDependency == fullNoDependencyMode)
                {
                    named[name] = type;
                }
            }
            return named;
        }

        public IInterceptor GetInterceptor(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (_shared.TryGetValue(name, out var shared))
            {
                return shared;
            }
            if (!_types.Value.TryGetValue(name, out var type))
            {
                IInterceptor named = null;
                ConstructNamed(name, ref named);
                if (named != null)
                {
                    return _shared.GetOrAdd(name, named);
                }
                if (_unknown.TryAdd(name, true))
                {
                    Log.Warn($"No interceptor is named {name}");
                }
                return null;
            }
            IInterceptor constructed = null;
            bool perCall = false;
            Construct(type, ref constructed, ref perCall);
            if (perCall)
            {
                return constructed;
            }
            if (constructed != null)
            {
                return _shared.GetOrAdd(name, constructed);
            }
            if (typeof(ICachedInterceptor).IsAssignableFrom(type))
            {
                var pool = _pools.GetOrAdd(type, t => new ConcurrentBag<IInterceptor>());
                return pool.TryTake(out var pooled) ? pooled : Create(type);
            }
            var created = Create(type);
            return created == null ? null : _shared.GetOrAdd(name, created);
        }

        /// <summary>
        /// A cached interceptor is cleaned up and goes back to its pool; shared ones stay as they are.
        /// </summary>
        public void Release(IInterceptor interceptor)
        {
            if (interceptor is ICachedInterceptor cached)
            {
                cached.Cleanup();
                _pools.GetOrAdd(interceptor.GetType(), t => new ConcurrentBag<IInterceptor>()).Add(interceptor);
            }
        }

        /// <summary>
        /// Singletons built with their rule applier replace any instance of the same name.
        /// </summary>
        public void RegisterSingletonInstance(ISingletonInterceptor interceptor)
        {
            string name = DeclaredName(interceptor.GetType()) ?? interceptor.getName();
            _shared[name] = interceptor;
            Log.Debug($"Registered singleton interceptor {name} ({interceptor.Id})");
        }

        /// <summary>
        /// Interceptors built by their factories or rule appliers go through Construct; a factory
        /// that hands out one per call sets perCall, and none handed out means none for this call.
        /// </summary>
        partial void Construct(Type type, ref IInterceptor interceptor, ref bool perCall);

        /// <summary>
        /// Interceptors of one class that serves several names, each name with its own parts.
        /// </summary>
        partial void ConstructNamed(string name, ref IInterceptor interceptor);

        /// <summary>
        /// A class with no parameterless constructor comes only from Construct or a registered
        /// singleton, so there is none until then.
        /// </summary>
        private static IInterceptor Create(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                Log.Debug($"Interceptor {type.FullName} is not created by its type alone");
                return null;
            }
            try
            {
                return (IInterceptor)Activator.CreateInstance(type, true);
            }
            catch (Exception e)
            {
                Log.Warn(e, $"Could not create interceptor {type.FullName}");
                return null;
            }
        }

        private static string DeclaredName(Type type)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly;
            var field = type.GetField("Name", flags);
            if (field != null && field.FieldType == typeof(string))
            {
                return (string)field.GetValue(null);
            }
            var property = type.GetProperty("Name", flags);
            if (property != null && property.PropertyType == typeof(string) && property.GetIndexParameters().Length == 0)
            {
                return (string)property.GetValue(null);
            }
            return null;
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
