namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.spi
{
	/// <summary>
	/// Marks an interceptor that starts exit calls. A current exit call remembers the interceptor
	/// that began it, so only that interceptor ends it (see CurrentExitCall.isOriginatingCall).
	/// </summary>
	public interface ITransactionExitPointInterceptor
	{
	}
}
