/*
 * Metadata keys plus an interface that initializes, injects a string under a key, and removes it
 * again.
 */
namespace AlviRel.Agent.Injectors.Log
{
    public enum LogMetadataKey
    {
        /// <summary>
        /// Starts explicitly at 0, so the later keys are numbered 1 to 4 in order.
        /// </summary>
        torlelin_app_name = 0,
        torlelin_tier_name,
        torlelin_node_id,
        torlelin_bt_id,
        torlelin_request_guid
    }

    public interface ILogMetadataInjector
    {
        bool Initialize();
        void Inject(LogMetadataKey key, string metadata);
        void Remove(LogMetadataKey key);
    }
}
