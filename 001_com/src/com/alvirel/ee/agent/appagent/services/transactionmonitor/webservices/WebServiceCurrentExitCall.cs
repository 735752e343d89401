/*
 * Carries per-call state for a web service exit call: the invoke info the backend resolver reads,
 * and optionally a snapshot exit call whose time taken is updated when the call ends.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices
{
	using CurrentExitCall = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall;
	using SnapshotExitCall = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall;
	using AFastTransactionExitPointInterceptor = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AFastTransactionExitPointInterceptor;

	/// <summary>
	/// Represents a exit call for web services.
	/// </summary>
	public class WebServiceCurrentExitCall : CurrentExitCall, ITranslationPlaceHolder
	{
		/// <summary>
		/// Left null by the single-argument constructor until setServiceInfo is called; the
		/// resolver dereferences it without a null check.
		/// </summary>
		private IWebServiceInvokeInfo serviceInfo;
		private readonly SnapshotExitCall originalSEC;

		public WebServiceCurrentExitCall(AFastTransactionExitPointInterceptor exitInterceptor) : base(exitInterceptor)
		{
			this.originalSEC = null;
		}

		public WebServiceCurrentExitCall(AFastTransactionExitPointInterceptor exitInterceptor, long startTimeInMS, long startTimeInNS, SnapshotExitCall originalSEC, IWebServiceInvokeInfo serviceInvokeInfo) : base(exitInterceptor, startTimeInMS, startTimeInNS)
		{
			serviceInfo = serviceInvokeInfo;
			this.originalSEC = originalSEC;
		}

		public virtual void setServiceInfo(IWebServiceInvokeInfo serviceInfo)
		{
			this.serviceInfo = serviceInfo;
		}

		public virtual IWebServiceInvokeInfo getServiceInfo()
		{
			return serviceInfo;
		}

		/// <summary>
		/// The base class ends the call first, and then the elapsed time is copied into the
		/// snapshot exit call, if one was given.
		/// </summary>
		public override void endExitCall()
		{
			base.endExitCall();
			if (originalSEC != null)
			{
				originalSEC.setTimeTakenInMillis(getElapsedTime());
			}
		}
	}
}
