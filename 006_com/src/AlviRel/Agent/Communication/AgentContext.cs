namespace AlviRel.Agent.Communication
{
    /// <summary>
    /// Class that holds all context needed to connect to the controller.
    /// </summary>
    internal class AgentContext
    {
        /// <summary>
        /// Static settable state shared by the whole process, with no locking.
        /// </summary>
        public static string MachineID { get; set; }
        public static string AccountKey { get; set; }
    }
}
