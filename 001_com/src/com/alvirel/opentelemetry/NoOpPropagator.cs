using com.alvirel.opentelemetry.api;

namespace com.alvirel.opentelemetry
{
    /// <summary>
    /// The propagator of an exit call that carries no headers: there is no carrier, nothing is
    /// read and what is set is dropped.
    /// </summary>
    public sealed class NoOpPropagator : OtelPropagator
    {
        public static readonly NoOpPropagator INSTANCE = new NoOpPropagator();

        private NoOpPropagator()
        {
        }

        public object getCarrier()
        {
            return null;
        }

        public string get(object carrier, string key)
        {
            return null;
        }

        public void set(object carrier, string key, string value)
        {
        }
    }
}
