/*
 * Socket hooks: start and end markers for reads and writes that return ints, plus byte counts with
 * their elapsed times.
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
