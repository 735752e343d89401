/*
 * Answers class- and method-browse requests by reflecting over the assemblies loaded in the
 * current AppDomain. GetClassInfo walks every type of every loaded assembly. It drops types caught
 * by the fixed prefix filters or the configured package filter, then tests the rest against the
 * target name by the configured match type. The assembly-qualified names it returns are the form
 * GetMethodsInfo can resolve with Type.GetType before it lists that type's methods. The static
 * filter list is filled once by the static constructor and only read afterwards.
 */
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transientoperations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static com.alvirel.ee.util.collections.CollectionHelper;
using com.alvirel.ee.util.dtobootimpl;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;

namespace com.alvirel.ee.agent.appagent.services.bciengine.instrumentationutil
{
    class ClassMethodService
    {
        public ClassMethodService(long nodeId)
        {
            _nodeID = nodeId;
        }
        /// <summary>
        /// Reflection returns no members unless Instance or Static and Public or NonPublic are
        /// given, so all four are set to include private and static methods.
        /// </summary>
        private const BindingFlags BindToFlags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// Static and shared by every instance, and checked before the per-request package filter.
        /// </summary>
        private static readonly List<StringMatch> _classFilters = new List<StringMatch>();

        static ClassMethodService()
        {
            _classFilters.Add(new StringMatch(StringMatchType.STARTSWITH, "<PrivateImplementationDetails>"));
            _classFilters.Add(new StringMatch(StringMatchType.STARTSWITH, "ThisAssembly"));
            _classFilters.Add(new StringMatch(StringMatchType.STARTSWITH, "FxAssembly"));
            _classFilters.Add(new StringMatch(StringMatchType.STARTSWITH, "__"));
            _classFilters.Add(new StringMatch(StringMatchType.STARTSWITH, "com.ralbevel"));
            // This prefix covers this class's own namespace, so the agent's own types never appear
            // in browse results.
            _classFilters.Add(new StringMatch(StringMatchType.STARTSWITH, "com.alvirel"));
            _classFilters.Add(new StringMatch(StringMatchType.STARTSWITH, "AlviRel"));
        }

        public ClassBrowseOperationResult GetClassInfo(ClassMethodBrowserConfig config)
        {
            ClassBrowseOperationResult opResult = new ClassBrowseOperationResult();
            List<ClassBrowseInfo> classesInfo = new List<ClassBrowseInfo>();

            bool isAllInstrumentedClasses = config.isAllInstrumentedClasses();
            string targetClassName = config.getTargetClassName();
            // Returns before any scanning, with no class array set on the result.
            if (string.IsNullOrEmpty(targetClassName))
            {
                return opResult;
            }

            // Type.GetType resolves only assembly-qualified names or types in the calling assembly
            // and mscorlib, so a bare name from another assembly is looked up in the loaded
            // assemblies instead.
            Type targetClass = new AlviRel.Utils.Wrappers.ClassLoader().loadClass(targetClassName);
            // Only the HAS_CLASS_ANNOTATION case uses this, matching the annotation name exactly.
            com.alvirel.ee.util.dtobootimpl.StringMatchBoot targetClassSt = new com.alvirel.ee.util.dtobootimpl.StringMatchBoot(com.alvirel.ee.util.dtobootimpl.StringMatchBootType.EQUALS,
            targetClassName);

            // A type whose full name matches this filter is excluded, not selected.
            StringMatch classFilter = config.getPackageFilter();
            // When no match type is given, the switch is skipped, nothing matches and the result
            // stays empty.
            POJOMatchType? matchType = config.getMatchType();


            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    // Check all types in this assembly
                    foreach (var type in assembly.GetTypes())
                    {
                        // Skip classes of the filtered packages.
                        if (IsClassFiltered(type))
                        {
                            continue;
                        }
                        // Skip package member of the filtered package prefixes.
                        if (classFilter != null && classFilter.matchString(type.FullName))
                        {
                            continue;
                        }
                        // Match class and interface
                        bool matched = false;
                        if(matchType != null)
                        {
                            switch(matchType)
                            {
                                case POJOMatchType.MATCHES_CLASS:
                                    {
                                        // A case-sensitive substring test, so "Order" matches both
                                        // "Shop.Order" and "Shop.OrderLine".
                                        matched = type.FullName.Contains(targetClassName);
                                        break;

                                    }
                                case POJOMatchType.INHERITS_FROM_CLASS:
                                    {
                                        // IsAssignableFrom is true for the target itself, so the
                                        // target class is listed too. When the loader could not
                                        // resolve the name, nothing matches.
                                        matched = targetClass != null && targetClass.IsClass && targetClass.IsAssignableFrom(type);
                                        break;

                                    }
                                case POJOMatchType.IMPLEMENTS_INTERFACE:
                                    {
                                        // The interface itself and any interface deriving from it
                                        // also pass, as well as implementing classes.
                                        matched = targetClass != null && targetClass.IsInterface && targetClass.IsAssignableFrom(type);
                                        break;

                                    }
                                case POJOMatchType.HAS_CLASS_ANNOTATION:
                                    {
                                        matched = AgentReflectionUtility.hasDirectAnnotation(type, targetClassSt);
                                        break;
                                    }
                            }
                        }

                        if(matched)
                        {
                            // The assembly-qualified name is stored because GetMethodsInfo's
                            // Type.GetType needs it to find types outside the calling assembly and
                            // mscorlib.
                            classesInfo.Add(new ClassBrowseInfo(type.AssemblyQualifiedName, false, _nodeID));

                        }
                    }
                }
                // In case the assembly that cannot be loaded and caused exception, swallow the excption and continue to
                // check other assemblies.
                catch (Exception e)
                {
                    // GetTypes throws ReflectionTypeLoadException if any type fails to load, so
                    // the whole assembly is skipped, including its loadable types.
                    Log.Warn(e, "Error in GetClassInfo()");
                }
            }
            // The array is only set when something matched, so an empty search leaves the result's
            // default in place.
            if (classesInfo.Count > 0)
            {
                opResult.setClassesInfo(classesInfo.ToArray());
            }
            return opResult;
        }

        private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("com.alvirel.transientevent.ClassMethodService");
        public MethodBrowseOperationResult GetMethodsInfo(string className)
        {
            MethodBrowseOperationResult opResult = new MethodBrowseOperationResult();
            List<MethodBrowseInfo> methodsInfo = new List<MethodBrowseInfo>();
            // A bare name from another assembly resolves to null here, which yields an empty
            // result rather than an error.
            Type targetClass = Type.GetType(className);

            if (targetClass != null)
            {
                // Besides the type's own methods, this also returns inherited public and protected
                // instance methods and property or event accessors such as get_Name.
                foreach (MethodInfo method in targetClass.GetMethods(BindToFlags))
                {
                    MethodBrowseInfo mInfo = new MethodBrowseInfo();

                    mInfo.setName(method.Name);
                    mInfo.setReturnType(ReflectionUtility.getClassSimpleName(method.ReturnType));
                    mInfo.setParamLength(method.GetParameters() != null ? method.GetParameters().Length : 0);
                    mInfo.setParams(CollectionHelper.collect(method.GetParameters(), delegate(ParameterInfo parameter)
                    {
                        return parameter.ToString();
                    }));
                    // The instrumented, native and synchronized flags are fixed at false, not read
                    // from the method.
                    mInfo.setInstrumented(false);
                    mInfo.setAbstractMethod(method.IsAbstract);
                    mInfo.setFinalMethod(method.IsFinal);
                    mInfo.setNativeMethod(false);
                    mInfo.setStaticMethod(method.IsStatic);
                    mInfo.setSynchronizedMethod(false);
                    mInfo.setPrivateMethod(method.IsPrivate);
                    // IsFamily is true only for plain protected; protected internal methods report
                    // false here.
                    mInfo.setProtectedMethod(method.IsFamily);
                    mInfo.setPublicMethod(method.IsPublic);

                    methodsInfo.Add(mInfo);

                }
            }

            if (methodsInfo.Count > 0)
            {
                opResult.setMethodsInfo(methodsInfo.ToArray());
            }

            return opResult;
        }

        private bool IsClassFiltered(Type type)
        {
            foreach (StringMatch classFilter in _classFilters)
            {
                // Returns on the first matching prefix; matching runs against FullName, which
                // includes the namespace.
                if (classFilter.matchString(type.FullName))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Copied into every ClassBrowseInfo so results can be tied to the node that produced them.
        /// </summary>
        private long _nodeID;
    }
}
