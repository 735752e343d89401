namespace com.alvirel.opentelemetry.api
{
    /// <summary>
    /// A trace context extracted from incoming headers, from which baggage is read.
    /// </summary>
    public interface OtelContext
    {
    }
}
