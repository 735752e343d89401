/*
 * Declares socket read and write hooks: int-returning start and end markers, plus calls passing a
 * time and byte count.
 */
namespace com.alvirel.ee.agent.appagent.boot.transactionmonitor
{
    public interface IBootTransactionContext
    {
        int startOfSocketRead();
        int endOfSocketRead();
        int startOfSocketWrite();
        int endOfSocketWrite();
        void socketBytesRead(long readTime, long bytesRead);
        void socketBytesWritten(long writeTime, long bytesWritten);
    }
}
