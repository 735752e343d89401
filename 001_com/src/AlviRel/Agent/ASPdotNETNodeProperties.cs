/*
 * Holds process-wide boolean switches, each starting false; they are plain writable static fields
 * with no locking or change notification.
 */
namespace AlviRel.Agent
{
    internal static class ASPdotNETNodeProperties
    {
        public static bool UseServerUrl = false;
        public static bool UseControllerActionUrl = false;
        public static bool UseControllerAreaUrl = false;
        public static bool IsMvcIgnore404Enabled = false;
        public static bool RemotingLateLoad = false;
        public static bool IISPipelineInstrumentation = false;
    }
}
