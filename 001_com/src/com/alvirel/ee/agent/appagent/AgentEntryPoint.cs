namespace com.alvirel.ee.agent.appagent
{
    public class AgentEntryPoint
    {
        /// <summary>
        /// This flag indicates if re-transformation is supported.
        /// </summary>
        public static bool reTransformSupported;

        /// <summary>
        /// Takes the version from the shared version helper, despite the name.
        /// </summary>
        internal static string getJavaAgentVersion()
        {
            return AlviRel.Shared.Version.GetAgentVersion();
        }
    }
}
