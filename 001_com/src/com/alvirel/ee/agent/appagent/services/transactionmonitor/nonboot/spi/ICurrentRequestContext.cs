/*
 * Declares per-request state kept while a transaction is being identified: entry point type, match
 * rules with their initial names, start time, owning entry interceptor, captured stack, and the
 * request and response objects. It extends IRequestDataStore and IRequestThread yet also returns a
 * data store explicitly. Identification can be switched off, tied to a servlet match rule that
 * requires deferred identification, or set so the servlet request call must name the transaction.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.boot.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.resources.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.thread;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public interface ICurrentRequestContext : IRequestDataStore, IRequestThread
	{

		string getEntryPointType();
		BusinessTransactionType? getBusinessTransactionType();

		/// <summary>
		/// Rule and initial name are added in one call; getMatchPointRules and getInitialNames read
		/// them back as two separate lists.
		/// </summary>
		void addToMatchRules(IMatchPointRule rule, string initialName);

		AlviRel.Utils.Wrappers.StackTraceElement[] getInitialStack();
		void setInitialStack(AlviRel.Utils.Wrappers.StackTraceElement[] initialStack);

		IList<IMatchPointRule> getMatchPointRules();
		IList<string> getInitialNames();

		long getStartTimeStamp();
		void setStartTimeStamp(long startTimeStamp);

		ATransactionEntryPointInterceptor getTransactionOwner();
		void setTransactionOwner(ATransactionEntryPointInterceptor transactionOwner);

		bool isTransactionIdentificationDisabled();
		void setDisableTransactionIdentification(bool disableTransactionIdentification);

		bool isSetupForIdentification();

		/// <summary>
		/// The raw request and response are typed as object, so callers cast them; the typed
		/// ServletRequest is held through its own accessors.
		/// </summary>
		object getHttpServletRequest();
		void setHttpServletRequest(object httpServletRequest);

		ServletRequest getServletRequest();

		void setServletRequest(ServletRequest servletRequest);

		/// <summary>
		/// Each parameter name maps to an array of values.
		/// </summary>
		ADMap<string, string[]> getParamsForStrutsRequest();

		void setParamsForStrutsRequest(ADMap<string, string[]> httpParams);
		object getHttpServletResponse();
		void setHttpServletResponse(object httpServletResponse);
		IRequestDataStore getRequestDataStore();

		void setAffinityObject(object affinityObject);
		object getAffinityObject();

		/// <summary>
		/// The timeout is in milliseconds, and the IBTContext is passed in with it.
		/// </summary>
		void setAutoPurgeAfter(long timeoutInMillis, IBTContext btContext);

		bool isShouldReleaseOnEnclosingTransactionEnd();
		void setReleaseOnEnclosingTransactionEnd(bool releaseOnEnclosingTransactionEnd);

		int getId();

		bool isServletRequestCallMustNameTransaction();
		void setServletRequestCallMustNameTransaction(bool servletRequestCallMustNameTransaction);

		void setServletMatchRuleRequiringDeferredID(ServletMatchRule servletMatchRule);
		ServletMatchRule getServletMatchRuleRequiringDeferredID();
		bool isCreatedByServiceEndpoint();
		void setCreatedByServiceEndpoint(bool createdByServiceEndpoint);
	}
}
