/*
 * Holds static lookup data for call-graph filtering: namespace prefix arrays for agent and
 * controller code, and a map from fully qualified system class names to the method names that are
 * kept. The static constructor fills the map once, before the class is first used, so readers
 * always see it already populated.
 */
using System;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
    internal class CallGraphFilteringConfigHelper
    {
        /// <summary>
        /// This array uses CONTROLLER_MAYBE_AGENT_PACKAGES, which is declared further down. That
        /// works because a const is a compile-time value and does not depend on the order of
        /// initialization.
        /// </summary>
        internal static readonly string[] agentPackagePrefixes = new string[] { "AlviRel.Utils", "AlviRel.Controller-api", "AlviRel.Shared", "AlviRel.Agent", CONTROLLER_MAYBE_AGENT_PACKAGES, "com.ralbevel" };
        /// <summary>
        /// Each key is a full type name and each value is the set of method names on that type. The
        /// field initializer creates the empty map before the static constructor body runs and adds
        /// the entries.
        /// </summary>
        internal static readonly ADHashMap<string, ADHashSet<string>> systemClassesAndMethodsToNotIgnore = new ADHashMap<string, ADHashSet<string>>();

        static CallGraphFilteringConfigHelper()
        {
            // ----System Class and Method to not ignore ---
            String className = "System.Threading.Thread";
            // Each class gets a new set. Reusing one instance would make every key share the same
            // growing set of methods.
            ADHashSet<string> methodSet = new ADHashSet<string>();
            methodSet.add("Sleep");
            methodSet.add("Join");
            systemClassesAndMethodsToNotIgnore.put(className, methodSet);

            className = "System.Threading.Monitor";
            methodSet = new ADHashSet<string>();
            methodSet.add("Wait");
            methodSet.add("Enter");
            methodSet.add("TryEnter");
            systemClassesAndMethodsToNotIgnore.put(className, methodSet);

            className = "System.Xml.XmlDocument";
            methodSet = new ADHashSet<string>();
            methodSet.add("Load");
            methodSet.add("LoadXml");
            systemClassesAndMethodsToNotIgnore.put(className, methodSet);

            className = "System.Runtime.Serialization.SerializationInfo";
            methodSet = new ADHashSet<string>();
            methodSet.add("AddValue");
            methodSet.add("GetValue");
            systemClassesAndMethodsToNotIgnore.put(className, methodSet);
            
            className = "System.Net.WebRequest";
            methodSet = new ADHashSet<string>();
            methodSet.add("Create");
            methodSet.add("CreateHttp");
            methodSet.add("CreateDefault");
            systemClassesAndMethodsToNotIgnore.put(className, methodSet);
        }

        public static bool isWaitMethodClass(String className, String methodName)
        {
            return false;
        }

        internal const String CONTROLLER_DEFINITE_AGENT_PACKAGES = "com.alvirel.ee.agent";
        internal const String CONTROLLER_MAYBE_AGENT_PACKAGES = "com.alvirel";

        /// <summary>
        /// The trailing dot in "AlviRel." means it is a leading part of names such as
        /// "AlviRel.Agent" but not of "AlviRelX".
        /// </summary>
        internal static readonly String[] NOT_CONTROLLER_AD_PACKAGES = new String[]{CONTROLLER_MAYBE_AGENT_PACKAGES, "com.ralbevel", "AlviRel."};
        /// <summary>
        /// Every entry here also starts with "com.alvirel", which NOT_CONTROLLER_AD_PACKAGES lists.
        /// </summary>
        internal static readonly String[] DEFINITE_CONTROLLER_PACKAGES = new String[] { "com.alvirel.ee.controller.auth", "com.alvirel.ee.controller.autoregistration", 
            "com.alvirel.ee.controller.beans", "com.alvirel.ee.controller.config.xml", "com.alvirel.ee.controller.connectors", "com.alvirel.ee.controller.entity", "com.alvirel.ee.controller.query"};
    }
}
