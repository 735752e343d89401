/*
 * Builds an instrumentation rule. Each AddClassToInstrument overload fills in whichever defaults
 * it lacks (exact-name match, class type match, any version) and ends in the five-argument form.
 * That form creates the ClassMatch, adds the method matches and appends it to ClassMatches.
 */
namespace AlviRel.Agent.Conf
{
    public sealed partial class Instrumentation
    {
        /// <summary>
        /// Only sets the name and flags; class matches and ignores are added afterwards with the
        /// methods below.
        /// </summary>
        public Instrumentation(string name, bool enabled, bool allowMultiple) : this()
        {
            Name = name;
            Enabled = enabled;
            AllowMultiple = allowMultiple;
        }

        /// <summary>
        /// Adds a class to instrument, matched by its full name on any .NET version.
        /// </summary>
        public ClassMatch AddClassToInstrument(string className, params MethodMatch[] methodMatches)
        {
            return AddClassToInstrument(new StringMatch(className, StringMatchType.Equals), ClassMatchType.IsClass, DotNetVersion.DotNetAny, methodMatches);
        }

        public ClassMatch AddClassToInstrument(string className, ClassMatchType typeMatch, params MethodMatch[] methodMatches)
        {
            return AddClassToInstrument(new StringMatch(className, StringMatchType.Equals), typeMatch, DotNetVersion.DotNetAny, methodMatches);
        }

        public ClassMatch AddClassToInstrument(string className, ClassMatchType typeMatch, DotNetVersion assemblyVersion, params MethodMatch[] methodMatches)
        {
            return AddClassToInstrument(new StringMatch(className, StringMatchType.Equals), typeMatch, assemblyVersion, methodMatches);
        }

        public ClassMatch AddClassToInstrument(StringMatch stringMatch, ClassMatchType typeMatch, params MethodMatch[] methodMatches)
        {
            return AddClassToInstrument(stringMatch, typeMatch, DotNetVersion.DotNetAny, methodMatches);
        }

        /// <summary>
        /// Each call appends a new ClassMatch, even if one with the same name already exists.
        /// </summary>
        public ClassMatch AddClassToInstrument(StringMatch stringMatch, ClassMatchType typeMatch, DotNetVersion assemblyVersion, params MethodMatch[] methodMatches)
        {
            var classMatch = new ClassMatch(stringMatch, typeMatch, assemblyVersion);
            // Called with no method matches, the params array is empty and the class match gets no
            // methods.
            classMatch.MethodMatches.AddRange(methodMatches);
            ClassMatches.Add(classMatch);
            // Returned so the caller can add further method matches to the same class match.
            return classMatch;
        }

        public ClassMatch AddClassAndMethodToInstrument(string className, string methodName, string interceptor, int contextID = -1)
        {
            // One exact-name class with one method whose transformation names the interceptor;
            // contextID is -1 when not given.
            return AddClassToInstrument(className, new MethodMatch(methodName, new MethodTransformation(interceptor, contextID)));
        }

        public StringMatch AddClassToIgnore(string className, StringMatchType matchType = StringMatchType.Equals)
        {
            // Ignores default to an exact name match but accept any StringMatchType.
            var stringMatch = new StringMatch(className, matchType);
            ClassIgnores.Add(stringMatch);
            return stringMatch;
        }
    }
}
