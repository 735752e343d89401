using AlviRel.Agent.Conf;
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using System;
using System.Collections.Generic;
using System.Reflection;
using StringMatch = AlviRel.Agent.Conf.StringMatch;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Provides the base implementation for an Instrumentor. These are used to pass information to the native profiler and control the state of data collection.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal abstract class AInstrumentor
    {
        /// <summary>
        /// Created as a LazyLogger under a fixed logger name.
        /// </summary>
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.bci.AInstrumentor");

        /// <summary>
        /// Gets a set of <see cref="StringMatch"/> naming classes to ignore.
        /// </summary>
        /// <returns>A set of <see cref="StringMatch"/>.</returns>
        public virtual IEnumerable<StringMatch> ClassesToIgnore => Instrumentation.ClassIgnores;


        /// <summary>
        /// Gets the list of class and method matches to instrument with an interceptor.
        /// </summary>
        public virtual IEnumerable<ClassMatch> ClassesToInstrument => Instrumentation.ClassMatches;

        /// <summary>
        /// Gets the <see cref="Instrumentation"/> configuration object describing what to instrument and any special parameters given.
        /// </summary>
        public virtual Instrumentation Instrumentation { get; protected set; }

        /// <summary>Gets a value indicating whether or not the <see cref="AInstrumentor"/> is disabled by default.</summary>
        public virtual bool DisabledByDefault => false;

        protected static ClassMatch ArgsToClassMatch(string args, MethodTransformation transformation)
        {
            return Shared.DtoToConf.ArgsToClassMatch(args, transformation);
        }

        protected void AddClassMatchesFromInstrumentorArgs(IDictionary<string, string> instrumentorArgs, MethodTransformation transformation)
        {
            // Arguments are looked up under the runtime class name of the instrumentor. Their
            // value is a comma-separated list of class and method matches, and each entry is
            // trimmed before it is parsed.
            if (instrumentorArgs.TryGetValue(this.GetType().Name, out var args))
            {
                foreach (var classMethodMatch in args.Split(','))
                {
                    // Each entry is appended after the matches the constructor already added, so
                    // the constructor must assign Instrumentation before this method is called.
                    Instrumentation.ClassMatches.Add(ArgsToClassMatch(classMethodMatch.Trim(), transformation));
                }
            }
        }

        protected static ClassMatch PojoToClassMatch(POJOMethodDefinition pojo, MethodTransformation transformation)
        {
            return Shared.DtoToConf.PojoToClassMatch(pojo, transformation);
        }

        protected static StringMatch DtoStringMatchToPb(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch sm)
        {
            return Shared.DtoToConf.DtoStringMatchToPb(sm);
        }

        protected static ClassMatchType DtoClassMatchTypeToPb(POJOMatchType? mt)
        {
            return Shared.DtoToConf.DtoClassMatchTypeToPb(mt);
        }

        /// <summary>
        /// Returns a default instance of <see cref="Instrumentation"/>
        /// </summary>
        /// <param name="allowMultiple">Defines whether or not this instrumentation will allow multiple (computed merged) instrumentations to apply to a single method execution.</param>
        /// <returns>A <see cref="Instrumentation"/> object.</returns>
        protected Instrumentation CreateDefaultInstrumentationInstance(bool allowMultiple = false)
        {
            // The instrumentation is named after the concrete instrumentor type and is enabled
            // unless DisabledByDefault is overridden to return true.
            return new Instrumentation(GetType().Name, !this.DisabledByDefault, allowMultiple);
        }
    }
}
