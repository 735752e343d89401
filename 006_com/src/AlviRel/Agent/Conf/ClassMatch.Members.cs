/*
 * Constructors for ClassMatch. The string overload becomes an exact name match, and both default
 * to any .NET version.
 */
namespace AlviRel.Agent.Conf
{
    public sealed partial class ClassMatch
    {
        /// <summary>
        /// Example: new ClassMatch("A.B") matches the class A.B exactly, on any version.
        /// </summary>
        public ClassMatch(string className, ClassMatchType typeMatch = ClassMatchType.IsClass, DotNetVersion assemblyVersion = DotNetVersion.DotNetAny)
            : this(new StringMatch(className, StringMatchType.Equals), typeMatch, assemblyVersion)
        {
        }

        public ClassMatch(StringMatch stringMatch, ClassMatchType typeMatch, DotNetVersion assemblyVersion = DotNetVersion.DotNetAny) : this()
        {
            TypeMatch = typeMatch;
            NameMatch = stringMatch;
            AssemblyVersion = assemblyVersion;
        }
    }
}
