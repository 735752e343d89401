/*
 * Writes the end-user monitoring script suffix straight into the response when the intercepted
 * method begins. It acts only on HTML pages whose header was already injected, which it detects
 * through the ScriptTid item set by EUMHeadInterceptor. It stays out of the way when
 * EUMHeadInterceptor.eumFooterBeforeHtml is set. Any exception turns on the process-wide
 * EUMUtils.IsEumDisabled flag.
 */
using System;
using System.Web;
using AlviRel.Agent.EUMUtil;
using static com.alvirel.ee.agent.appagent.kernel.DotNetAgent;

namespace AlviRel.Agent.Interceptors
{
    using EntryPoint = com.alvirel.ee.agent.appagent.entrypoint.bciengine.MethodExecutionEnvironment;
    using Log = AlviRel.Log;

    class EUMFooterInterceptor : IInterceptor, ICachedInterceptor
    {
        public const string Name = "EUMFooter";
        private const string ContentTypeHtml = "text/html";
        private readonly static Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.eum.EUMFooterInterceptor");

        public string getName()
        {
            return Name;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            if (EUMUtils.IsEumDisabled)
                return null;

            try
            {
                // Every condition must hold: EUM enabled, the head interceptor not handling the
                // footer, a current context, ScriptTid set, content type exactly "text/html",
                // status 200, and not an AJAX request; a type such as "text/html; charset=utf-8"
                // fails the equality check.
                if (com.alvirel.ee.agent.appagent.kernel.DotNetAgent.Configuration.EumEnabled
                    && !EUMHeadInterceptor.eumFooterBeforeHtml
                    && HttpContext.Current != null
                    && HttpContext.Current.Items["ScriptTid"] != null 
                    && HttpContext.Current.Response.ContentType == ContentTypeHtml
                    && HttpContext.Current.Response.StatusCode == 200
                    && !EUMUtils.IsAjaxRequest(HttpContext.Current.Request))
                {
                    string script = EUMUtils.getScriptSuffix();
                    if (!string.IsNullOrEmpty(script))
                    {
                        Log.Debug($"EumFooterInterceptor::MethodBegin {script}");
                        HttpContext.Current.Response.Write(script);
                        // Clearing ScriptTid stops the suffix from being written again for this
                        // request, including by EUMHeadInterceptor.MethodEnd.
                        HttpContext.Current.Items["ScriptTid"] = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "Error at EUMFooterInterceptor::MethodBegin. Disabling EUM.");
                // The flag is static and checked first in both hooks of this interceptor and
                // EUMHeadInterceptor, so one failure stops EUM for every later request.
                EUMUtils.IsEumDisabled = true;
            }

            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
        }

        public void Cleanup()
        {
        }
    }
}
