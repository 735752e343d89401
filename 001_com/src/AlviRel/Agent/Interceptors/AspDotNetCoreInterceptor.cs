/*
 * Starts and ends ASP.NET Core request transactions around an intercepted method whose first
 * parameter is the HttpContext. MethodBegin skips the request when a transaction is already
 * running, pulls the request and response from that context into thread-static fields, and begins
 * the transaction and EUM handling. The base class then calls back into initPayLoad,
 * afterInitPayLoad, addDisplayNameForSnapshot, GetHttpRequest and GetHttpResponse, which read
 * those fields on the same thread. MethodEnd does not end the transaction itself but hands the
 * state to TaskEndInterceptorHelper, and EndTransaction is where the transaction and EUM are
 * finally closed.
 */
using System;
using AlviRel.Agent.Interceptors.AspDotNetCore;
using AlviRel.Agent.Interceptors.NoDependency.Task;
using AlviRel.Agent.Interceptors.Reflectors;
using AlviRel.Common.Detection;
using AlviRel.Common.Utilities;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using static com.alvirel.ee.agent.appagent.kernel.DotNetAgent;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Agent.EUMUtil;

namespace AlviRel.Agent.Interceptors
{
	internal class AspDotNetCoreInterceptor : AWebRequestInterceptor, IInterceptor, ITaskEndInterceptor
	{
		/// <summary>
		/// Injected through the constructor and shared by MVC naming setup in MethodBegin and by
		/// every payload built in initPayLoad.
		/// </summary>
		private IAspDotNetCoreMvcNamingInitializer _mvcNamingInitializer;

		/// <summary>
		/// ThreadStatic gives each thread its own request and response, so concurrent requests on
		/// different threads don't overwrite each other's objects between MethodBegin and the later
		/// callbacks.
		/// </summary>
		[ThreadStatic]
		private static object _httpRequestObject;
		[ThreadStatic]
		private static object _httpResponseObject;

		public AspDotNetCoreInterceptor(
			IAspDotNetCoreMvcNamingInitializer mvcNamingInitializer)
		{
			_mvcNamingInitializer = mvcNamingInitializer;
		}

		/// <summary>
		/// Returns the static custom "ASP.NET Core Entry" root node declared at the bottom of the
		/// class.
		/// </summary>
		protected internal override RootNode getRootNodeDefinition()
		{
			return RootNode;
		}

		public override string getName()
		{
			return Name;
		}

		public override string getDescription()
		{
			return "ASP.NET Core Interceptor";
		}

		protected override object GetHttpRequest(ServletRequest servletRequest)
		{
			var requestReflector = servletRequest.getRequestReflector() as IAspDotNetCoreRequestReflector;
			// When the servlet request has no ASP.NET Core reflector, the raw thread-static
			// request object is returned unwrapped.
			if (requestReflector != null)
			{
				return AspDotNetCorePayloadFactory.ToReflectorRequestObject(requestReflector, _httpRequestObject);
			}

			Log.Debug($@"Request reflector could not be used to obtain a request object, requestReflector = {servletRequest.getRequestReflector()}");
			return _httpRequestObject;
		}

		protected override object GetHttpResponse(ServletRequest servletRequest)
		{
			return _httpResponseObject;
		}

		public object MethodBegin(MethodExecutionEnv env)
		{
			var ctc = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
			// An existing transaction on this thread means this request is already being tracked,
			// so null is returned and MethodEnd will do nothing.
			if (ctc != null)
			{
				Log.Debug($"A transaction has already begun, ctc: {ctc}");
				return null;
			}

			var parameters = env.ParameterValues;
			if (parameters[0] == null)
			{
				var message = "HttpContext is null.";
				Log.Warn(message);
				return null;
			}

			// If MVC naming is enabled but its initialization is attempted and fails, no
			// transaction is started for this request.
			if (!InitializeMvcNamingReflectorIfNecessary())
			{
				return null;
			}

			var btContext = TransactionMonitoringService.getTransactionMonitor().getBTContext();
			// The custom root node is anchored to the intercepted method before the transaction
			// begins, so its call graph is rooted at this method.
			btContext.setRequiresCustomRootNodeInCallGraph(true);
			btContext.setClassNameAnchorForCustomRootNodeInCallGraph(env.DeclaringType);
			btContext.setMethodNameAnchorForCustomRootNodeInCallGraph(env.MethodName);

			_httpRequestObject = AspDotNetCoreRequestPayload.GetRequestObject(parameters[0]);
			_httpResponseObject = AspDotNetCoreRequestPayload.GetResponseObject(parameters[0]);

			// Both objects are needed, because the request feeds the payload and the response is
			// used when the request context is set up.
			if (_httpRequestObject == null || _httpResponseObject == null)
			{
				var message = (_httpRequestObject == null ? "HttpRequest" : "HttpResponse") + " is null";
				Log.Warn(message);
				return null;
			}

			var reflector = AspDotNetCorePayloadFactory.GetUniqueRequestReflectorForRequest();

			var result = onMethodBeginTransactionAndEum(
				AspDotNetCorePayloadFactory.ToReflectorRequestObject(reflector, _httpRequestObject),
				AspDotNetCorePayloadFactory.GetResponseObject(_httpResponseObject),
				reflector,
				AspDotNetCorePayloadFactory.ResponseReflector,
				true,
				env);
			// When bit 2 is not set in the returned state, the root node settings made above are
			// reset so they don't stay on the BT context.
			if(!InterceptorStateUtils.isBitSetInState(result, 2))
			{
				TransactionMonitoringService.getTransactionMonitor().getBTContext().setRequiresCustomRootNodeInCallGraph(false);
				TransactionMonitoringService.getTransactionMonitor().getBTContext().setClassNameAnchorForCustomRootNodeInCallGraph(null);
				TransactionMonitoringService.getTransactionMonitor().getBTContext().setMethodNameAnchorForCustomRootNodeInCallGraph(null);
			}
			return result;
		}

		public void MethodEnd(object state, MethodExecutionEnv env)
		{
			// A null state means MethodBegin returned early, so there is nothing to end.
			if (state == null)
			{
				return;
			}
			// The end is deferred instead of happening here; EndTransaction, this class's
			// ITaskEndInterceptor method, runs onMethodEndTransactionAndEum.
			TaskEndInterceptorHelper.RegisterForTaskEndHandling(this, state, env);
		}

		public override int getInterceptorId()
		{
			return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.AspDotNetCoreInterceptor);
		}

		protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
			// Reuses the payload instance cached on the BT context rather than allocating one, and
			// re-initializes it from the HttpContext in paramValues[0].
			var matchPointPayload = (AspDotNetCoreRequestPayload)btContext.getCachedPayloadInstance(typeof(AspDotNetCoreRequestPayload));
			matchPointPayload.init(_mvcNamingInitializer, invokedObject, className, paramValues[0]);

			return matchPointPayload;
		}

		protected internal override void afterInitPayLoad(IMatchPointPayload matchPointPayload, IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, bool isServiceEndpoint)
		{
			var payload = (AspDotNetCoreRequestPayload)matchPointPayload;
			bool isNewlyCreated = false;

			ICurrentRequestContext currentRequestContext = TransactionMonitoringService.getTransactionMonitor().getCurrentRequestContext();
			// With no request context, one is created from the payload's request and the
			// thread-static response; if creation returns null, isNewlyCreated stays false.
			if (currentRequestContext == null)
			{
				currentRequestContext = TransactionMonitoringService.getTransactionMonitor().setupServletRequestContext(payload.getRequest(),
																			AspDotNetCorePayloadFactory.GetResponseObject(_httpResponseObject),
																			TransactionEntryPointTypeStringHelper.getString(TransactionEntryPointType.ASP_DOTNET),
																			BusinessTransactionType.ASP_DOTNET);
				if (currentRequestContext != null)
				{
					currentRequestContext.setServletRequest(payload);
					isNewlyCreated = true;
					currentRequestContext.setCreatedByServiceEndpoint(isServiceEndpoint);
				}
			}
			else if (currentRequestContext.getServletRequest() == null)
			{
				// An existing context without a servlet request gets this payload, request and
				// response attached; a context that already has one is left unchanged.
				currentRequestContext.setServletRequest(payload);
				currentRequestContext.setHttpServletRequest(payload.getRequest());
				currentRequestContext.setHttpServletResponse(AspDotNetCorePayloadFactory.GetResponseObject(_httpResponseObject));
				isNewlyCreated = true;
			}
			// The isNewlyCreated flag tells the base class whether this interceptor's own servlet
			// request and context should be removed when the enclosing transaction ends.
			checkIfServletRequestAndCRCShouldBeRemovedOnEnclosingTransactionEnd(isNewlyCreated, payload, btContext.getCurrentRequestContext());
		}

		public override string getEntryPointType()
		{
			return TransactionEntryPointTypeString.ASP_DOTNET;
		}

		protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payloadObj)
		{
			var payload = (AspDotNetCoreRequestPayload)payloadObj;
			var snapshot = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction().getSnapshot();
			if (snapshot != null)
			{
				// Full request payload logging only happens when the "log-request-payload" toggle
				// property is enabled.
				if (TransactionMonitoringService.getTransactionMonitor().getTogglePropertyHandler().isPropertyEnabled("log-request-payload"))
				{
					ServletPayloadLogger.logRequestPayload(payload, snapshot);
				}

				AddPropertiesToSnapshot(snapshot, payload);
			}
		}

		private void AddPropertiesToSnapshot(
			Snapshot snapshot,
			AspDotNetCoreRequestPayload payload)
		{
			// Any exception while reading or scrubbing properties is logged as a warning, so
			// snapshot details never break handling of the request.
			try
			{
				var dataScrubber = Kernel.getDataScrubber();
				snapshot.addToProperty("Raw Url", dataScrubber.scrubURL(payload.GetRawUrl()));
				snapshot.addToProperty("Path", dataScrubber.scrubURI(payload.getUrl(), payload.GetPath()));

				string queryString;
				// The query string is added only when it is non-empty, and it is scrubbed against
				// the request URL.
				if (!string.IsNullOrEmpty((queryString = payload.getQueryString())))
				{
					snapshot.addToProperty("Query String", dataScrubber.scrubQueryParamsWithoutUrl(payload.getUrl(), queryString));
				}
				snapshot.addToProperty("Content Length", payload.getContentLength().ToString());
				snapshot.addToProperty("Content Type", payload.GetContentType());

				var urlReferrer = payload.GetUrlReferrer();
				if (!string.IsNullOrEmpty(urlReferrer))
				{
					snapshot.addToProperty("Url Referrer", urlReferrer);
				}
			}
			catch (Exception ex)
			{
				Log.Warn($"Failed getting ASP.NET Core snapshot property. Exception: {ex}");
			}
		}

		/// <summary>
		/// Used when the customers use MVC naming with the ASP.NET Core instrumentation.
		/// </summary>
		/// <returns>Returns true if the initialization is not required or if the initialization is successful</returns>
		private bool InitializeMvcNamingReflectorIfNecessary()
		{
			// Returns true without doing anything when MVC naming is off or already initialized.
			// Example: naming on, not initialized, attempt allowed but failing gives false.
			if (!AspDotNetCoreConfiguration.ShouldUseMvcNaming || _mvcNamingInitializer.Initialized)
			{
				return true;
			}

			// When another attempt isn't allowed yet, the request still proceeds, just without MVC
			// naming.
			if (!_mvcNamingInitializer.CanAttemptInitialization)
			{
				return true;
			}

			_mvcNamingInitializer.AttemptInitialization();
			return _mvcNamingInitializer.Initialized;
		}

		public void EndTransaction(object state, MethodExecutionEnv env, IAsyncResult task)
		{
			onMethodEndTransactionAndEum(state, env);
		}

		protected override void EndEum()
		{
			EUMUtils.EndEumInternal();
		}

		protected internal override bool isCorrelationHeaderFound(object invokedObject, string className, string methodName, object[] paramValues)
		{
			// Missing parameters mean there is no HttpContext to inspect, so no header is
			// reported.
			if (paramValues == null || paramValues.Length == 0)
			{
				return false;
			}

			var httpRequest = AspDotNetCoreRequestPayload.GetRequestObject(paramValues[0]);
			var requestReflector = AspDotNetCorePayloadFactory.GetUniqueRequestReflectorForRequest();
			object safeHttpContext = AspDotNetCorePayloadFactory.ToReflectorRequestObject(requestReflector, httpRequest);

			// Returns true when the wrapped request has any value for this header.
			return requestReflector.getHeader(safeHttpContext, "ralbevelheader") != null;
		}

		protected override void AddHeader(object invokedObject, object[] paramValues, string headerName, string headerValue)
		{
			// Without an HttpContext there is no response to add the header to, so the call is a
			// no-op.
			if (paramValues == null || paramValues.Length == 0)
			{
				return;
			}

			var httpResponse = AspDotNetCoreRequestPayload.GetResponseObject(paramValues[0]);
			// Gets the response from the HttpContext and wraps it so the shared response reflector
			// can add the header.
			AspDotNetCorePayloadFactory.ResponseReflector.addHeader(AspDotNetCorePayloadFactory.GetResponseObject(httpResponse), headerName, headerValue);
		}

		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AspDotNetCoreInterceptor");

		public const string Name = "ASP.NET Core";
		/// <summary>
		/// A single shared RootNode instance is returned for every transaction this interceptor
		/// starts.
		/// </summary>
		static readonly RootNode RootNode = new RootNode("Asynchronous", "ASP.NET Core Entry", RootNodeType.CUSTOM);
	}
}
