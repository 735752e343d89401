/*
 * Describes a half-open version range, with the lower bound included and the upper bound excluded,
 * and tests whether a type's assembly version lies in it. The constructors require at least one
 * bound and reject an upper bound below the lower one. FromRange returns null instead of an
 * instance when both strings are empty, and callers treat null as no constraint. Equality compares
 * both bounds by Version value.
 */
using System;

namespace AlviRel.Common.Utilities
{
    public class VersionConstraints
    {
        public Version LowerIncludedVersion { get; set; }
        public Version UpperExcludedVersion { get; set; }

        internal bool IsInRange(Type type)
        {
            if (this.LowerIncludedVersion == null && this.UpperExcludedVersion == null)
            {
                return true;
            }

            var name = type.Assembly.GetName();

            if (this.LowerIncludedVersion != null && name.Version < this.LowerIncludedVersion)
            {
                return false;
            }

            if (this.UpperExcludedVersion != null && name.Version >= this.UpperExcludedVersion)
            {
                return false;
            }

            return true;
        }

        internal static VersionConstraints FromRange(string lowerIncludedVersion, string upperExcludedVersion)
        {
            if (string.IsNullOrEmpty(lowerIncludedVersion) && string.IsNullOrEmpty(upperExcludedVersion))
            {
                return null;
            }

            return new VersionConstraints(lowerIncludedVersion, upperExcludedVersion);
        }

        public VersionConstraints(Version lowerIncludedVersion)
        {
            if (lowerIncludedVersion == null)
            {
                throw new ArgumentNullException("lowerIncludedVersion");
            }

            LowerIncludedVersion = lowerIncludedVersion;
        }

        public VersionConstraints(Version lowerIncludedVersion, Version upperExcludedVersion)
        {
            if (lowerIncludedVersion == null && upperExcludedVersion == null)
            {
                throw new ArgumentException("lowerIncludedVersion and upperExcludedVersion cannot both be null or empty.");
            }

            LowerIncludedVersion = lowerIncludedVersion;
            UpperExcludedVersion = upperExcludedVersion;

            // Equal bounds pass this check yet give an empty range, since no version is both at
            // least the lower bound and below the upper bound.
            if (LowerIncludedVersion != null && UpperExcludedVersion != null && UpperExcludedVersion < LowerIncludedVersion)
            {
                throw new ArgumentException("upperExcludedVersion cannot be a lower version than lowerIncludedVersion.");
            }
        }

        public VersionConstraints(string lowerIncludedVersion)
        {
            if (string.IsNullOrEmpty(lowerIncludedVersion))
            {
                throw new ArgumentNullException("lowerIncludedVersion");
            }

            // Version's constructor throws on a string it cannot parse, so bad input fails here
            // rather than in IsInRange.
            LowerIncludedVersion = new Version(lowerIncludedVersion);
        }

        public VersionConstraints(string lowerIncludedVersion, string upperExcludedVersion)
        {
            if (string.IsNullOrEmpty(lowerIncludedVersion) && string.IsNullOrEmpty(upperExcludedVersion))
            {
                throw new ArgumentException("lowerIncludedVersion and upperExcludedVersion cannot both be null or empty.");
            }

            if (!string.IsNullOrEmpty(lowerIncludedVersion))
            {
                LowerIncludedVersion = new Version(lowerIncludedVersion);
            }

            if (!string.IsNullOrEmpty(upperExcludedVersion))
            {
                UpperExcludedVersion = new Version(upperExcludedVersion);
            }

            if (LowerIncludedVersion != null && UpperExcludedVersion != null && UpperExcludedVersion < LowerIncludedVersion)
            {
                throw new ArgumentException("upperExcludedVersion cannot be a lower version than lowerIncludedVersion.");
            }
        }

        public override int GetHashCode()
        {
            var hash = 17;
            // The int? arithmetic is lifted: a null bound makes the sum null and the ?? sets hash
            // to 0 at that step, so a null upper bound always yields 0.
            hash = (hash * 37 + LowerIncludedVersion?.GetHashCode()) ?? 0;
            hash = (hash * 37 + UpperExcludedVersion?.GetHashCode()) ?? 0;
            return hash;
        }

        public override bool Equals(object obj) => Equals(obj as VersionConstraints);

        /// <summary>
        /// Version's == operator compares by value and treats two nulls as equal, so bounds parsed
        /// from identical strings match.
        /// </summary>
        public bool Equals(VersionConstraints other) =>
            other == null
                ? false
                : this.LowerIncludedVersion == other.LowerIncludedVersion && this.UpperExcludedVersion == other.UpperExcludedVersion;
    }
}
