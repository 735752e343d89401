/*
 * A single shared baggage with no entries. The private constructor makes EMPTY the only instance,
 * and every key lookup returns null.
 */
using com.alvirel.opentelemetry.api;

namespace com.alvirel.opentelemetry
{
    /// <summary>
    /// Baggage with no entries.
    /// </summary>
    public sealed class EmptyOtelBaggage : OtelBaggage
    {
        public static readonly EmptyOtelBaggage EMPTY = new EmptyOtelBaggage();

        private EmptyOtelBaggage()
        {
        }

        public string getEntryValue(string entryKey)
        {
            return null;
        }
    }
}
