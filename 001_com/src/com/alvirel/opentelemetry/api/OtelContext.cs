namespace com.alvirel.opentelemetry.api
{
    /// <summary>
    /// The parent context an SDK extracts from incoming headers.
    /// </summary>
    public interface OtelContext
    {
    }
}
