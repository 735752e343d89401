using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.TypeUtils.Internal
{
    /// <summary>
    /// This class is used to resolve runtime types using <see cref="RuntimeTargetByMarker"/>
    /// </summary>
    internal static class RuntimeTargetResolver
    {
        /// <summary>
        /// Tries to resolve <see cref="objectToWrap"/> runtime type using <see cref="possibleTargets"/>.
        /// </summary>
        /// <typeparam name="TOwner">Class with runtime attributes of possible runtime targets</typeparam>
        /// <returns>
        /// <see cref="ResolvedRuntimeType"/> if exactly one <see cref="ITypeResolver"/> able to resolve a type.
        /// Otherwise - 'null'.
        /// </returns>
        public static ResolvedRuntimeType ResolveType<TOwner>(TOwner objectToWrap,
            IEnumerable<RuntimeTargetByMarker> possibleTargets)
        {
            TryResolveType(objectToWrap, possibleTargets, out ResolvedRuntimeType resolvedType);
            return resolvedType;
        }

        /// <summary>
        /// Tries to resolve <see cref="objectToWrap"/> runtime type using <see cref="possibleTargets"/>.
        /// </summary>
        /// <returns>
        /// <code>True</code> - only one <see cref="ITypeResolver"/> was able to resolve the type and
        /// <see cref="resolvedType"/> is not <code>null</code>.
        /// </returns>
        public static bool TryResolveType<TOwner>(TOwner objectToWrap, IEnumerable<RuntimeTargetByMarker> possibleTargets,
            out ResolvedRuntimeType resolvedType)
        {
            // GetType is called before any null check, so a null objectToWrap throws here rather
            // than returning false.
            var runtimeType = objectToWrap.GetType();

            resolvedType = null;

            // This trace line enumerates possibleTargets before the null check below, so a null
            // sequence throws here instead of reaching the warning branch.
            Log.Trace($"Resolving type for [{runtimeType.AssemblyQualifiedName}] using reflector targets {string.Join(", ", possibleTargets.Select(t => $"[{t}]").ToArray())}{Environment.NewLine}{new StackTrace()}");
            if (possibleTargets == null || !possibleTargets.Any())
            {
                LogWarning<TOwner>(runtimeType, $"No type resolver or reflector targets available to resolve type for [{runtimeType.AssemblyQualifiedName}]. Using this runtime type.");
                return false;
            }

            // Every target is consulted even after a match, so that a second match can be
            // reported; the first match always wins and later ones are only logged.
            foreach (var runtimeTargetByMarker in possibleTargets)
            {
                var possibleRuntimeType = runtimeTargetByMarker.Target.ResolveType(runtimeType);
                if (possibleRuntimeType == null)
                {
                    continue;
                }

                // A later match never replaces the first; the warning lists both candidates so the
                // ambiguity is visible.
                if (resolvedType != null)
                {
                    LogWarning<TOwner>(runtimeType,
                        $"Type for [{runtimeType.AssemblyQualifiedName}] already resolved to [{resolvedType.ResolvedType.AssemblyQualifiedName} from {resolvedType.ReflectorType}]" +
                        $" but also matched to [{possibleRuntimeType.AssemblyQualifiedName}] using [{runtimeTargetByMarker.Target} from ${runtimeTargetByMarker.Marker}]");

                    continue;
                }

                Log.Debug($"Type for [{runtimeType.AssemblyQualifiedName}] resolved to [{possibleRuntimeType.AssemblyQualifiedName}] using [{runtimeTargetByMarker}]");
                resolvedType = new ResolvedRuntimeType(runtimeTargetByMarker.Marker, possibleRuntimeType);
            }

            // Reached both when no target matched and when every target returned null; the caller
            // then falls back to the runtime type.
            if (resolvedType == null)
            {
                LogWarning<TOwner>(runtimeType, $"Could not resolve type for [{runtimeType.AssemblyQualifiedName}] using reflector targets " +
                                          $"{string.Join(Environment.NewLine + "  ", possibleTargets.Select(t => t.ToString()).ToArray())}");

                return false;
            }

            return true;
        }

        private static readonly LazyLogger Log = new LazyLogger("AlviRel.Utils.TypeUtils.RuntimeTargetResolver");

        /// <summary>
        /// A closed WarnLogger type is built per owner and runtime type pair, so each pair gets its
        /// own static rate-limited logger and one noisy type cannot silence warnings about another.
        /// </summary>
        private static void LogWarning<TOwner>(Type runtimeType, string warning)
        {
            ((WarnLogger) Activator.CreateInstance(typeof(WarnLogger<,>).MakeGenericType(typeof(TOwner), runtimeType)))
                .LogWarning(warning);
        }

        /// <summary>
        /// Pairs the resolved runtime type with the marker of the target that produced it.
        /// </summary>
        public class ResolvedRuntimeType
        {
            public Type ReflectorType { get; }
            public Type ResolvedType { get; }

            /// <param name="reflectorType">Reflector type that was used to resolve the runtime type</param>
            public ResolvedRuntimeType(Type reflectorType, Type resolvedRuntimeType)
            {
                ReflectorType = reflectorType;
                ResolvedType = resolvedRuntimeType;
            }
        }

        interface WarnLogger
        {
            void LogWarning(string message);
        }

        class WarnLogger<TOwner, TRuntime> : WarnLogger
        {
            /// <summary>
            /// The interval is in milliseconds: 3600000 ms is one hour, so each owner and runtime
            /// pair logs at most once per period.
            /// </summary>
            private static readonly RateLimitLogger _logger = new RateLimitLogger(Log, 1, 3600000L);

            public void LogWarning(string warning)
            {
                _logger.Warn(warning);
            }
        }
    }
}
