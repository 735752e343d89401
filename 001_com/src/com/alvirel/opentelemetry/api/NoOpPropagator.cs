namespace com.alvirel.opentelemetry.api
{
    /// <summary>
    /// The propagator of exits that carry no trace context: no carrier, nothing read or written.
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
