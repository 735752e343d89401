namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    /// <summary>
    /// MetricReporter delegates failed requests to an ErrorSender (implemented by MetricSender).
    /// </summary>
    public interface IErrorSender
    {
        /// <summary>
        /// Tries again to send requests that the metric reporter handed over after they failed.
        /// </summary>
        void attemptToSend();
    }
}
