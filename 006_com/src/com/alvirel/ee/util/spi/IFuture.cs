namespace com.alvirel.ee.util.spi
{
    /// <summary>
    /// The handle of a scheduled task, as IScheduler's callers keep it.
    /// </summary>
    public interface IFuture
    {
        bool cancel(bool mayInterruptIfRunning);
    }
}
