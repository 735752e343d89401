/*
 * Keeps per-request end-user-monitoring state in HttpContext.Items and brackets a request with
 * start and end notifications to the transaction monitor's EUM context. BeginEum declines with
 * false when the context already reports a client request; otherwise it signals filter start and
 * passes on the request, the response and their reflectors. EndEum stores the monitoring
 * delegate's footer under the suffix key, then always hands off to EndEumInternal, which signals
 * filter end. getScriptSuffix reads that stored footer back, as HttpModule's EndRequest handler
 * does, so in this file a value exists only after EndEum has run.
 */
using System.Web;

using System.Reflection;
using AlviRel.Log;

using com.alvirel.apm.appagent.api;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config;

namespace AlviRel.Agent.EUMUtil
{
  [Obfuscation(Exclude = true, ApplyToMembers= false)]
  public class EUMUtils
  {
		const string LogContextHttpModule = "EUM Notify";
        static readonly LazyLogger Log = new LazyLogger($"com.alvirel.eum. {LogContextHttpModule}");
        public const string SCRIPT = "Script";
        public const string SCRIPT_SUFFIX = "ScriptSuffix";
        public const string SCRIPT_TRANSACTIONID = "ScriptTid";
        public const string SCRIPT_RALBEVELST = "ralbevelst";

        public const string headertag = "AlviRel_JS_HEADER";
        public const string footertag = "AlviRel_JS_FOOTER";

        public const string EUMAssemblyName = "AlviRelEUM";
        public const string EUMAssemblyModule = "AlviRel.Agent.EUMUtil.HttpModule";
        public const string EUMAssemblyhandler = "managedHandler";
        public const string EUMInjectionModule = "AlviRel.EUM.InjectionModule";

        /// <summary>
        /// Static, so one value is shared by every request and thread in the application domain.
        /// </summary>
        private static bool _isEumDisabled;

        public static bool IsEumDisabled
        {
            get { return _isEumDisabled; }
            set { _isEumDisabled = value; }
        }

        public static bool IsAjaxRequest(HttpRequest request)
        {
            if (request == null)
            {
                return false;
            }
            // The header comparison is exact and case-sensitive, and a missing header reads as
            // null, so only the literal value "XMLHttpRequest" counts as AJAX.
            return request.Headers["X-Requested-With"] == "XMLHttpRequest";
        }

        static long? getBTId()
        {
            // HttpContext.Current is used without a null check, so this needs an active request
            // context.
            if (HttpContext.Current.Items[SCRIPT_TRANSACTIONID] == null)
            {
                return null;
            }
            // Unboxing with a cast means the item must be stored as a boxed long; a boxed int here
            // would throw InvalidCastException.
            return (long)HttpContext.Current.Items[SCRIPT_TRANSACTIONID];
        }

        public static string getScriptSuffixInternal()
        {
            if (HttpContext.Current.Items[SCRIPT_SUFFIX] != null)
            {
                Log.Debug($"Suffix adding {getBTId()} {HttpContext.Current.Items[SCRIPT_SUFFIX]}");
                // The as cast yields null when the stored item is not a string, so callers see
                // that case the same as an absent suffix.
                return HttpContext.Current.Items[SCRIPT_SUFFIX] as string;
            }
            return null;
        }

        [Obfuscation(Exclude=true)]
        public static string getScriptSuffix()
        {
            return getScriptSuffixInternal();
        }

        internal static bool BeginEum(object request, object response,
          com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request.IHttpRequestReflector requestReflector,
          com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request.IHttpResponseReflector responseReflector)
        {
            IEndUserDataContext eumContext = TransactionMonitoringService.getTransactionMonitor().getEUMContext();
            if (eumContext.isInClientRequest())
            {
                return false;
            }
            // Filter start is signalled before the null check, so the EUM context is notified even
            // when no request or response objects are supplied.
            eumContext.notifyFilterStart();
            if(request != null && response != null)
            {
                eumContext.notifyGotRequestResponse(request, response, requestReflector, responseReflector);
            }
            return true;
        }

        internal static void EndEum()
        {
            IEndUserMonitoringDelegate eum = DotNetAgent.Kernel.getLifeCycleManager().getEndUserMonitoringDelegate();
            // The HttpContext.Current check comes after the configuration check, and the && stops
            // evaluation when EUM is off, so no item is read outside a request.
            if (AgentEUMConfiguration.getInstance().isEnabled() && HttpContext.Current != null)
            {
                // The footer is stored only when a transaction id was recorded for this request.
                if(HttpContext.Current.Items[SCRIPT_TRANSACTIONID] != null)
                  {
                      if (eum.doInjectFooter())
                      {
                          HttpContext.Current.Items[SCRIPT_SUFFIX] = eum.getFooter();
                      }
                  }
            }
            // Runs outside the enabled check, so the end notification still happens when EUM is
            // disabled or no footer was stored.
            EndEumInternal();
        }

        internal static void EndEumInternal()
        {
            IEndUserDataContext eumContext = TransactionMonitoringService.getTransactionMonitor().getEUMContext();
            // The same client-request test used by BeginEum decides here whether there is a
            // started filter to end.
            if (eumContext.isInClientRequest())
            {
                eumContext.notifyFilterEnd();
            }
        }
    }
}
