/*
 * Wraps a runtime type description with optional assembly version constraints and resolves it
 * against a concrete Type. Every public constructor chains to the internal one, which rejects an
 * empty full name and stores the constraints; null constraints mean no version limit. ResolveType
 * asks the wrapped type to find a match in the given type's hierarchy, drops the match when its
 * assembly version is out of range, and traces the outcome.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace AlviRel.Common.Utilities.TypeUtils
{
    /// <summary>
    /// Resolves a type to be invoked directly or via dynamic proxy interface implementation.
    /// </summary>
    public sealed class RuntimeTarget
    {
        private static readonly Log.LazyLogger Log = new Log.LazyLogger("AlviRel.Utils.TypeUtils.RuntimeTarget");

        private readonly RuntimeType _runtimeType;

        private readonly VersionConstraints _versionConstraints;

        public string FullName => _runtimeType.AssemblyQualifiedName.FullName;

        public string AssemblyName => _runtimeType.AssemblyQualifiedName.AssemblyName;

        /// <summary>
        /// Null when there are no constraints or no lower bound; otherwise the bound's
        /// Version.ToString form.
        /// </summary>
        public string MinimumSupportedVersion => _versionConstraints?.LowerIncludedVersion?.ToString();

        public string MaximumNotSupportedVersion => _versionConstraints?.UpperExcludedVersion?.ToString();

        internal RuntimeTarget(RuntimeType runtimeType, VersionConstraints versionConstraints)
        {
            if (string.IsNullOrEmpty(runtimeType.AssemblyQualifiedName.FullName))
            {
                throw new ArgumentException("Argument cannot have null or empty FullName", "runtimeType");
            }

            _runtimeType = runtimeType;
            _versionConstraints = versionConstraints;
        }

        public RuntimeTarget(RuntimeType runtimeType)
            : this(runtimeType, null)
        {
        }

        public RuntimeTarget(RuntimeTypeName runtimeTypeName, VersionConstraints versionConstraints)
            : this(new RuntimeType(runtimeTypeName), versionConstraints)
        {
        }

        public RuntimeTarget(RuntimeTypeName runtimeTypeName)
            : this(runtimeTypeName, null)
        {
        }

        internal Type ResolveType(Type runtimeType)
        {
            var deducedType = this._runtimeType.FindInTypeHierarchy(runtimeType);
            // A hierarchy match whose assembly version is out of range counts as no match, so
            // callers see null in both cases.
            deducedType = deducedType != null ? this.FilterVersion(deducedType) : null;

            // The trace shows this target's ToString text, the input type's assembly-qualified
            // name, and the result or "none".
            Log.Trace($"[{this}] {runtimeType.AssemblyQualifiedName} => {deducedType?.AssemblyQualifiedName ?? "none"}");

            return deducedType;
        }

        private Type FilterVersion(Type resolvedType)
        {
            if (_versionConstraints == null || _versionConstraints.IsInRange(resolvedType))
            {
                return resolvedType;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Produces, for example, "Ns.Widget, WidgetLib, MinVer = 1.0, MaxVer = 2.0", leaving out
        /// each part that is null.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder(this.FullName ?? "(unknown)");

            if (this.AssemblyName != null)
            {
                sb.Append(", " + this.AssemblyName);
            }

            if (this.MinimumSupportedVersion != null)
            {
                sb.Append(", MinVer = " + this.MinimumSupportedVersion);
            }

            if (this.MaximumNotSupportedVersion != null)
            {
                sb.Append(", MaxVer = " + this.MaximumNotSupportedVersion);
            }

            return sb.ToString();
        }

        /// <summary>
        /// A null type converts to null instead of throwing, and the converted target never carries
        /// version constraints.
        /// </summary>
        public static explicit operator RuntimeTarget(RuntimeType type)
        {
            if (type == null)
            {
                return null;
            }

            return new RuntimeTarget(type, null);
        }
    }
}
