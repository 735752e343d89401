/*
 * Turns a custom exit point definition into a class match for the instrumentation configuration.
 * The class is matched by its exact name, with the definition's own match type converted alongside
 * it. The method match takes one of two forms, depending on whether the definition lists parameter
 * types. Either form carries a custom-exit transformation together with an exit point type that is
 * taken from the definition's long id narrowed to an unsigned 16-bit value.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using AlviRel.Coordinator.InstrumentationConfiguration;
using AlviRel.Coordinator.MachineAgent.Metric;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    #region Class: CustomExitPointInstrumentor

    sealed class CustomExitPointInstrumentor : AInstrumentor
    {
        DateTime lastUpdate = DateTime.MinValue;

        Instrumentation configuration;

        /// <summary>
        /// Reads the class name, method name, parameter types and id from the definition and
        /// returns a new class match holding exactly one method match.
        /// </summary>
        static ClassMatch getClassMatch(CustomExitPointDefinition definition)
        {
            POJOMethodDefinition methodDefinition = definition.getInstrumentationPoint().getMethodDefinition();

            ClassMatch classMatch = new ClassMatch(new StringMatch(methodDefinition.getClassName(), StringMatchType.EXACT), ConvertMatchType(methodDefinition.getMatchType()));
            object methodName = methodDefinition.getMethodName();
            System.Array methodParameterTypes = methodDefinition.getMethodParameterTypes();
            // The helper narrows the definition's long id to 16 bits, and that number is what each
            // method match carries as the exit point type.
            int exitPointType = ContextIdHelper.GetLongIdAsUInt16(definition.getId());

            // A null array and an empty array are handled the same way: for a name like Send,
            // every method whose name contains Send matches, which covers all overloads and also
            // names such as SendAll.
            if (methodParameterTypes == null || methodParameterTypes.Length == 0)
            {
                classMatch.method_matches.Add(new MethodMatch((string)methodName, MethodMatchType.CONTAINS, POJOHelper.Convert(MethodTransformationType.CUSTOM_EXIT), exitPointType));
            }
            else
            {
                // Given types, for example "Send" with String and Int32, the pattern becomes
                // ^Send\(String,Int32\).* and picks one overload; the types are escaped for the
                // regex, the name goes in unescaped.
                object parameterTypeList = Regex.Escape(string.Join(",", (System.String[])methodParameterTypes));
                // The leading ^ ties the name to the start of the signature, and the trailing .*
                // accepts anything after the closing parenthesis.
                StringMatch pattern = new StringMatch(string.Format("^{0}\\({1}\\).*", methodName, parameterTypeList), StringMatchType.REGEX);
                classMatch.method_matches.Add(new MethodMatch(pattern, MethodMatchType.REGEX, new MethodTransformation(POJOHelper.Convert(MethodTransformationType.CUSTOM_EXIT), exitPointType)));
            }
            return classMatch;
        }
    }

    #endregion
}
