/*
 * Holds one instance of each instrumentation configuration section, each constructed with a
 * reference back to this object. Creating the sections here does not load or rebuild any of them.
 */
namespace AlviRel.Coordinator.InstrumentationConfiguration
{
    public class InstrumentationConfiguration
    {
        public POCOConfiguration PocoConfig { get; private set; }

        public CustomLoggerConfiguration CustomLoggerConfig { get; private set; }

        public CustomExitPointConfiguration CustomExitPointConfig { get; private set; }

        public DataGatherersConfiguration DataGatherersConfig { get; private set; }

        public ServiceEndpointConfiguration ServiceEndpointConfig { get; private set; }

        /// <summary>
        /// Unlike the sections above, this property and AsyncTransactionConfig have public setters,
        /// so other code can replace them after construction.
        /// </summary>
        public InfoPointsConfiguration InfoPointsConfig { get; set; }

        public AsyncTransactionsConfiguration AsyncTransactionConfig { get; set; }

        public InstrumentationConfiguration()
        {
            PocoConfig = new POCOConfiguration(this);
            CustomLoggerConfig = new CustomLoggerConfiguration(this);
            CustomExitPointConfig = new CustomExitPointConfiguration(this);
            DataGatherersConfig = new DataGatherersConfiguration(this);
            ServiceEndpointConfig = new ServiceEndpointConfiguration(this);
            InfoPointsConfig = new InfoPointsConfiguration(this);
            AsyncTransactionConfig = new AsyncTransactionsConfiguration(this);
        }
    }
}
