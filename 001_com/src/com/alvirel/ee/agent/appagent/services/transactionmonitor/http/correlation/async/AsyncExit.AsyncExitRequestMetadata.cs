/*
 * Wraps a request payload in a WeakReference wrapper and reads it back through getPayLoad, whose
 * nullable result the caller must check.
 */
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.correlation.async
{
	public class AsyncExitRequestMetadata : ITranslationPlaceHolder
	{

		  private readonly WeakReference<object> payLoad;

		  public AsyncExitRequestMetadata(object payLoad)
		  {
				this.payLoad = new WeakReference<object>(payLoad);
		  }

		  public virtual object? getPayLoad()
		  {
				return payLoad.get();
		  }
	}
}
