namespace com.alvirel.ee.agent.appagent.kernel.bootimpl
{
    /// <summary>
    /// Measures the time interceptors take; BaseMethodInterceptorDelegatorImpl keeps the first one
    /// set.
    /// </summary>
    public interface IInterceptorMeasurer
    {
    }
}
