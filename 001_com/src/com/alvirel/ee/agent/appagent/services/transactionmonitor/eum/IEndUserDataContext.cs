/*
 * Declares per-request end-user data state driven by notifications. These cover filter start and
 * end, the request and response pair with their reflectors, BT start and end, snapshots, and
 * header and footer injection. The has-injected queries pair with the matching notify calls.
 */
using System;

using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum {
   
	public interface IEndUserDataContext {
		bool isInClientRequest();

		String getClientRequestGUID();

		bool isAutomaticInjectionEnabled();

		void notifyFilterStart();

		void notifyFilterStart(IEndUserDataContext endUserDataContext);

		void notifyFilterEnd();

		void notifyGotRequestResponse(Object request, Object response,
				http.request.IHttpRequestReflector requestReflector, http.request.IHttpResponseReflector responseReflector);

		void notifyBTStart(String transactionEntryPointType);

		void notifyBTEnd(int timeTaken);

		void notifyIsResponseCommitted();

		void notifyAboutToInjectFooter();

		void notifyInjectedFooter();

		bool hasInjectedFooter();

		void notifyFoundHookForAutomaticHeaderInjection();

		void notifyInjectedHeader();

		bool hasInjectedHeader();

		void notifySnapshotTaken(String policyName, bool inBTThread);

		String generateHeader();

		/// <summary>
		/// Takes a StringBuilder and returns one, rather than returning the footer as a string like
		/// generateHeader.
		/// </summary>
		StringBuilder generateFooter(StringBuilder buffer);

		void notifyUncaughtExceptionFromBTEntryPoint();

		void safeToWritePendingMetadataToResponseStream();
	}
}
