using System;

namespace AlviRel.Common.Utilities.TestUtils
{
    /// <summary>
    /// Can be repeated, once per package and version range a reflector is tested against.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = true)]
    internal sealed class NugetPackageAttribute : Attribute, IVersionRange
    {
        public NugetPackageAttribute(string name)
        {
            NugetPackageName = name ?? throw new ArgumentNullException(nameof(name));
        }

        public string NugetPackageName { get; }
        public string Versions { get; set; }

        /// <summary>
        /// Parameters belong to the binary group and are expected to be passed in the packageId to select the build.
        /// </summary>
        public string[] Parameters { get; set; }

        public override string ToString() => $"({NugetPackageName},{Versions})";
    }
}
