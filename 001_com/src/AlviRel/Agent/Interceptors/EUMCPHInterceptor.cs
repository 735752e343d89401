/*
 * Runs when a page method is intercepted and end-user monitoring is enabled in the agent
 * configuration. MethodBegin converts the environment and hands it to AddEUMPlaceHolders, logging
 * and swallowing any exception so the page keeps running. MethodEnd and Cleanup do nothing.
 * Filling the header placeholder also sets a request item under the EUMCPH key, and
 * EUMHeadInterceptor checks that item so it does not write a header of its own.
 */
using System;
using System.Diagnostics;
using System.Web;
using AlviRel.Agent.EUMUtil;
using static com.alvirel.ee.agent.appagent.kernel.DotNetAgent;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;

namespace AlviRel.Agent.Interceptors
{
    using EntryPoint = com.alvirel.ee.agent.appagent.entrypoint.bciengine.MethodExecutionEnvironment;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using Log;

    /// <summary>
    /// Adds the script literals to placeholder controls named AlviRel_JS_HEADER and
    /// AlviRel_JS_FOOTER when a page defines them.
    /// </summary>
    class EUMCPHInterceptor : IInterceptor, ICachedInterceptor
    {
        public const string Name = "EUMCPH";
        private readonly static LazyLogger Log = new LazyLogger("com.alvirel.eum.EUMCPHInterceptor");

        public string getName()
        {
            return Name;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            // Checks the configuration flag directly, not EUMUtils.IsEumDisabled, which the head
            // and footer interceptors use.
            if (!com.alvirel.ee.agent.appagent.kernel.DotNetAgent.Configuration.EumEnabled)
                return null;

            try
            {
                EntryPoint ee = MethodExecutionEnvironmentUtils.Convert(env);
                AddEUMPlaceHolders(ee);
            }
            catch (Exception ex)
            {
                Log.Trace(ex, "AddEUMPlaceHolders exception");
            }
            return null;
        }

        private  void AddEUMPlaceHolders(EntryPoint env)
        {
            // AJAX requests receive no placeholder content.
            if (EUMUtils.IsAjaxRequest(HttpContext.Current.Request))
            {
                return;
            }

            Page page = env.getInvokedObject() as Page;
            if (page == null)
            {
                Log.Warn("CPH Page is null");
                return;
            }

            Control masterPageControl = null;
            // Master is read only when a master page file is set; if it is unset or Master is
            // null, the search falls back to the page itself.
            if (page.MasterPageFile != null)
            {
                masterPageControl = page.Master;
            }

            if (masterPageControl == null)
            {
                Log.Trace("CPH MasterPage is null");
                masterPageControl = page;
            }

            // If the placeholder is not found, the header step is skipped without any log entry.
            Control placeholder = masterPageControl.FindControl("AlviRel_JS_HEADER");
            if (placeholder != null)
            {
                Log.Trace("Adding Header Ctl ...");
                // Both literals use the same id and differ only in their second argument, which is
                // false for the header and true for the footer.
                var literalCtl = new EUMLiteralControl("AD_EUM", false);
                placeholder.Controls.Add(literalCtl);

                // Name is "EUMCPH", the item that EUMHeadInterceptor checks before writing its own
                // header, so the header is not injected twice.
                HttpContext.Current.Items[Name] = true;
            }

            placeholder = masterPageControl.FindControl("AlviRel_JS_FOOTER");
            if (placeholder != null)
            {
                Log.Trace("Adding Footer Ctl ...");
                var literalCtl = new EUMLiteralControl("AD_EUM", true);
                placeholder.Controls.Add(literalCtl);
            }
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
        }

        public void Cleanup()
        {
        }
    }
}
