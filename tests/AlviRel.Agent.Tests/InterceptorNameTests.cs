/*
 * Checks every concrete interceptor in the agent's interceptors namespace by reflection. Each
 * type's name comes from a public static string Name declared on it, or failing that from
 * getName() on a fresh instance. The factory must give back exactly that type for the name. Names
 * may repeat only between a type and its NoDependency variant. Classes that serve several names
 * must resolve each one. A singleton interceptor must be handed out only after an instance has
 * been registered. A type whose creation fails in its constructor or static initialiser counts as
 * not creatable and is left out of the name checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AlviRel.Agent.Interceptors;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The instrumentation names interceptors, and the InterceptorFactory finds each one by the
    /// static Name its class declares (or the name its getName() answers) and creates it without arguments.
    /// </summary>
    public class InterceptorNameTests
    {
        /// <summary>
        /// The surrounding dots make only a whole namespace segment count; IsNoDependency appends a
        /// dot so that a last segment also matches. For example, "X.NoDependency" + "." contains
        /// it, but "X.NoDependencyFoo." does not.
        /// </summary>
        private const string NoDependency = ".NoDependency.";

        private static List<Type> ConcreteInterceptors()
        {
            Type[] types;
            try
            {
                types = typeof(InterceptorFactory).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // GetTypes throws when some types fail to load; the exception's array holds null
                // for those, so only the types that loaded are kept.
                types = e.Types.Where(t => t != null).ToArray();
            }
            // The ordinal prefix test also admits sub-namespaces, which is where the NoDependency
            // variants live.
            return types.Where(t => !t.IsAbstract && !t.IsInterface && !t.IsGenericTypeDefinition
                                    && typeof(IInterceptor).IsAssignableFrom(t)
                                    && t.Namespace != null && t.Namespace.StartsWith("AlviRel.Agent.Interceptors", StringComparison.Ordinal))
                .ToList();
        }

        private static string DeclaredName(Type type)
        {
            // DeclaredOnly stops a Name declared on a base class from being taken as the
            // subclass's own name. A const Name is a static field, so the field lookup finds it
            // before the property lookup is tried. A Name whose type is not string gives null.
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly;
            var field = type.GetField("Name", flags);
            if (field != null && field.FieldType == typeof(string))
            {
                return (string)field.GetValue(null);
            }
            var property = type.GetProperty("Name", flags);
            return property != null && property.PropertyType == typeof(string) ? (string)property.GetValue(null) : null;
        }

        private static string NameOf(Type type) => DeclaredName(type) ?? TryCreate(type)?.getName();

        /// <summary>
        /// Interceptors whose static fields read the running agent's services cannot be created before it starts.
        /// </summary>
        private static IInterceptor TryCreate(Type type)
        {
            try
            {
                // Passing true allows a non-public parameterless constructor, matching the
                // NonPublic flag in HasDefaultConstructor. A type without one gives null and is
                // never created.
                return HasDefaultConstructor(type) ? (IInterceptor)Activator.CreateInstance(type, true) : null;
            }
            catch (Exception e) when (e is TargetInvocationException || e is TypeInitializationException)
            {
                return null;
            }
        }

        private static bool HasDefaultConstructor(Type type) =>
            type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null;

        private static bool IsNoDependency(Type type) => (type.Namespace + ".").Contains(NoDependency);

        [Fact]
        public void EachInterceptorDeclaresANameTheFactoryCreatesItBy()
        {
            var interceptors = ConcreteInterceptors();
            Assert.NotEmpty(interceptors);

            // Only creatable types must have a name, since a type without a declared Name can get
            // one only through an instance.
            var unnamed = interceptors.Where(t => TryCreate(t) != null && string.IsNullOrEmpty(NameOf(t))).Select(t => t.FullName).ToList();
            Assert.Empty(unnamed);

            var factory = new InterceptorFactory(interceptors, false);
            // The ASP.NET Core interceptors are built by AspDotNetCoreInterceptorFactory for the
            // framework version of the invoked object; all others are created without arguments.
            foreach (var type in interceptors.Where(t => !IsNoDependency(t) && TryCreate(t) != null
                                                         && !t.Name.StartsWith("AspDotNetCore", StringComparison.Ordinal)))
            {
                IInterceptor interceptor = factory.GetInterceptor(NameOf(type));
                Assert.True(interceptor != null, type.FullName);
                // IsType requires the exact type, so a subclass or a different class with the same
                // name fails.
                Assert.IsType(type, interceptor);
            }
        }

        [Fact]
        public void TwoInterceptorsShareANameOnlyAsTheNoDependencyVariantOfTheOther()
        {
            // Types without a declared Name fall under the null key and are ignored. Any other
            // group fails unless it has exactly two types and exactly one of them is a
            // NoDependency variant. For example, three types under one name fail, and so do two
            // types that are both outside NoDependency.
            var clashes = ConcreteInterceptors()
                .GroupBy(DeclaredName)
                .Where(g => g.Key != null && g.Count() > 1)
                .Where(g => g.Count() != 2 || g.Count(IsNoDependency) != 1)
                .Select(g => g.Key + ": " + string.Join(", ", g.Select(t => t.FullName)))
                .ToList();
            Assert.Empty(clashes);
        }

        /// <summary>
        /// The two gRPC entries and the three Cosmos DB exits are one class each, built per name with
        /// the parts of that name; the Cosmos DB interceptor answers the name of its detector.
        /// </summary>
        [Fact]
        public void TheNamesOneClassServesResolveToItWithTheirParts()
        {
            var factory = new InterceptorFactory(ConcreteInterceptors(), false);
            // Gathers every interceptor name the three instrumentors assign, without repeats, and
            // maps each name to getName() of whatever the factory returns for it, or null.
            var assigned = new AlviRel.Agent.Instrumentors.AInstrumentor[] { new AlviRel.Agent.Instrumentors.GrpcCoreEntryInstrumentor(), new AlviRel.Agent.Instrumentors.GrpcAspNetCoreEntryInstrumentor(),
                    new AlviRel.Agent.Instrumentors.CosmosDbExitInstrumentor() }
                .SelectMany(i => i.ClassesToInstrument).SelectMany(c => c.MethodMatches).SelectMany(m => m.Transformation.Interceptors).Distinct()
                .ToDictionary(n => n, n => factory.GetInterceptor(n)?.getName());
            Assert.Equal(new Dictionary<string, string>
            {
                { "Grpc Core Entry", "Grpc Core Entry" },
                { "Grpc AspNetCore Entry", "Grpc AspNetCore Entry" },
                { "CosmosDB Direct", "CosmosDbDirectBackendDetector" },
                { "CosmosDB Gateway", "CosmosDbGatewayBackendDetector" },
                { "CosmosDB Connect", "CosmosDbConnectBackendDetector" },
            }, assigned);
            // The same instance for two lookups shows that the factory keeps the interceptor it
            // built for a name.
            Assert.Same(factory.GetInterceptor("CosmosDB Connect"), factory.GetInterceptor("CosmosDB Connect"));
        }

        /// <summary>
        /// It has no parameterless constructor, so the factory cannot create it by itself.
        /// </summary>
        private class Gatherer : ISingletonInterceptor
        {
            public const string Name = "Gatherer";

            public Gatherer(object dataGatherer)
            {
            }

            public SingletonInterceptorId Id => SingletonInterceptorId.DotNetPocoDataGatherer;
            public object MethodBegin(MethodExecutionEnv env) => null;
            public void MethodEnd(object state, MethodExecutionEnv env) { }
            public string getName() => Name;
        }

        [Fact]
        public void AnInterceptorBuiltByItsRuleApplierIsHandedOutOnlyOnceRegistered()
        {
            var factory = new InterceptorFactory(new[] { typeof(Gatherer) }, false);
            // Before registration, the factory returns null for this name.
            Assert.Null(factory.GetInterceptor(Gatherer.Name));

            var registered = new Gatherer(new object());
            factory.RegisterSingletonInstance(registered);
            Assert.Same(registered, factory.GetInterceptor(Gatherer.Name));
        }
    }
}
