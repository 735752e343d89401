/*
 * Holds the correlation header for an Orleans grain call entering a silo; it is read once at
 * construction from the request context of the message in the third argument.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;

namespace AlviRel.Agent.Interceptors.Orleans {
  /// <summary>
  /// Encapsulates Orleans Silo Grain entry information (whether associating or starting new)
  /// </summary>
  internal class OrleansSiloPayload: AMatchPointPayload {
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.OrleansSiloPayload");

    /// <summary>
    /// The same key that OrleansBackendResolver.AddCorrelationHeader writes on the calling side.
    /// </summary>
    internal const string NAMESPACED_CORRELATION_GLOBAL_HEADER = "alvirel:ralbevelheader";
    private string correlationHeader;

    public OrleansSiloPayload(object invokedObject, object[] paramValues) {
      Initialize(invokedObject, paramValues);
    }

    private void Initialize(object invokedObject, object[] paramValues) {
      var message = new MessageReflector(paramValues[2]);
      object value = null;
      if (message.RequestContextData != null && message.RequestContextData.TryGetValue(NAMESPACED_CORRELATION_GLOBAL_HEADER, out value)) {
        // A value that is not a string becomes null, which HasCorrelationHeader treats as absent.
        this.correlationHeader = value as string;
        Log.Trace($"Retrieved correlation header {this.correlationHeader}");
      }
    }

    public bool HasCorrelationHeader => !string.IsNullOrEmpty(correlationHeader);

    public string CorrelationHeader => correlationHeader;
  }}
