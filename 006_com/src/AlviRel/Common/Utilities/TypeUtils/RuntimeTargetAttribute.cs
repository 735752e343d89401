/*
 * Attribute placed on an interface, possibly several times, that names a runtime class by string
 * with optional minimum and excluded-maximum versions. The version setters parse their strings
 * into System.Version when assigned, so a malformed value throws at that point, and the getters
 * return the parsed form. Convert turns the stored values into a RuntimeTarget whose constraints
 * are null when both versions are unset.
 */
using System;
using System.Linq;
using System.Text;

namespace AlviRel.Common.Utilities.TypeUtils
{
    /// <summary>
    /// A late bound interface that resolves to a runtime class allowing us to treat class like a programmer would an interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = true)]
    sealed class RuntimeTargetAttribute : Attribute
    {
        private System.Version _lowerIncludedVersion;

        private System.Version _upperExcludedVersion;

        public string TypeName { get; set; }

        public string MinimumSupportedVersion
        {
            get => this._lowerIncludedVersion?.ToString();
            // A null or empty string clears the bound; for example, "1.2" is stored as Version 1.2
            // and read back as "1.2".
            set => this._lowerIncludedVersion = string.IsNullOrEmpty(value) ? null : new Version(value);
        }

        public string MaximumNotSupportedVersion
        {
            get => this._upperExcludedVersion?.ToString();
            set => this._upperExcludedVersion = string.IsNullOrEmpty(value) ? null : new Version(value);
        }

        /// <summary>
        /// The type name is mandatory; only the versions may be omitted.
        /// </summary>
        public RuntimeTargetAttribute(string runtimeType)
        {
            if (string.IsNullOrEmpty(runtimeType))
            {
                throw new ArgumentException("Argument cannot be null or empty", "runtimeType");
            }

            TypeName = runtimeType;
        }

        internal RuntimeTarget Convert()
        {
            return new RuntimeTarget(new RuntimeTypeName(TypeName), VersionConstraints.FromRange(this.MinimumSupportedVersion, this.MaximumNotSupportedVersion));
        }

        public override string ToString()
        {
            var sb = new StringBuilder(this.TypeName ?? "(unknown)");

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
    }
}
