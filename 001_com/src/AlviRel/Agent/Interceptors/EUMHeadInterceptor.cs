/*
 * Injects the end-user monitoring header into a page as it renders and can also place the footer
 * script right after the page's form. Two static switches control the timing: eumHeadAtEnd moves
 * header injection from MethodBegin to MethodEnd, and eumFooterBeforeHtml makes MethodEnd add the
 * footer instead of EUMFooterInterceptor. The header is written to the HtmlTextWriter that is the
 * intercepted method's first argument. The transaction id is stored under ScriptTid, and both
 * footer paths require that item. Any exception in either hook sets EUMUtils.IsEumDisabled, which
 * stops this interceptor and the footer interceptor alike.
 */
using System;
using System.Web;
using System.Web.UI;
using AlviRel.Agent.EUMUtil;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using static com.alvirel.ee.agent.appagent.kernel.DotNetAgent;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;

namespace AlviRel.Agent.Interceptors
{
    using EntryPoint = com.alvirel.ee.agent.appagent.entrypoint.bciengine.MethodExecutionEnvironment;
    using Log = AlviRel.Log;

    class EUMHeadInterceptor : IInterceptor, ICachedInterceptor
    {
        public const string Name = "EUMHead";
        /// <summary>
        /// Static, so it applies to every request; when false the header is written in MethodBegin,
        /// and when true in MethodEnd.
        /// </summary>
        public static bool eumHeadAtEnd = false;
        /// <summary>
        /// When true, MethodEnd places the footer and EUMFooterInterceptor skips its own write.
        /// </summary>
        public static bool eumFooterBeforeHtml = false;
        private readonly static Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.eum.EUMHeadInterceptor");

        public string getName()
        {
            return Name;
        }

        public string getDescription()
        {
            return "EUMHead Interceptor";
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            if (EUMUtils.IsEumDisabled)
                return null;

            try
            {
                if (!eumHeadAtEnd)
                {
                    InjectHeader(env);
                }
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "Error at EUMHeadInterceptor::MethodBegin. Disabling EUM.");
                EUMUtils.IsEumDisabled = true;
            }

            return null;
        }

        private void InjectHeader(MethodExecutionEnv env)
        {
            // The end-user monitoring delegate can turn off header injection entirely before any
            // context is checked.
            if (!Kernel.getLifeCycleManager().getEndUserMonitoringDelegate().doInjectHeader())
                return;

            if (HttpContext.Current != null)
            {
                EntryPoint ee = MethodExecutionEnvironmentUtils.Convert(env);

                try
                {
                    Log.Trace($"EUM check head {HttpContext.Current.Items["EUMCPH"]}");
                    // The EUMCPH item is present when EUMCPHInterceptor has already added a header
                    // literal to a placeholder, and in that case nothing is written here.
                    if (HttpContext.Current.Items["EUMCPH"] == null)
                    {
                        AddEUMHeaderText(ee);
                        // This item is set whenever the header path runs, even if AddEUMHeaderText
                        // returned without writing (no EUM context, a non-positive id, an empty
                        // header or no writer).
                        HttpContext.Current.Items["AlviRel.EUM.InjectionModule"] = "unhook";
                    }
                }
                catch (Exception ex)
                {
                    Log.Trace(ex, "Add Headers exception");
                }
            }
            else
            {
                Log.Trace("Head Interceptor No context");
            }
        }

        private void AddEUMHeaderText(EntryPoint env)
        {
            var transactionMonitor = TransactionMonitoringService.getTransactionMonitor();
            var eumContext = TransactionMonitoringService.getTransactionMonitor().getEUMContext();
            if (eumContext != null)
            {
                var currentBTId = transactionMonitor.getCurrentTransaction().getTransaction().getId();
                // Only transactions with a positive id get a header; otherwise ScriptTid stays
                // unset and neither footer path runs.
                if (currentBTId > 0)
                {
                    var header = eumContext.generateHeader();
                    Log.Trace($"EUM Write header for bt {(currentBTId + (string.IsNullOrEmpty(header) ? "(empty)" : header))}");
                    if (!string.IsNullOrEmpty(header))
                    {
                        // Set as soon as a non-empty header exists, before the writer is checked.
                        HttpContext.Current.Items["ScriptTid"] = currentBTId;

                        var writer = env.getParamValues()[0] as HtmlTextWriter;
                        if (writer != null)
                        {
                            writer.Write(header);
                            // The EUM context is notified only after the header has actually been
                            // written.
                            eumContext.notifyInjectedHeader();
                        }
                    }
                }
            }
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (EUMUtils.IsEumDisabled)
                return;

            try
            {
                if (eumHeadAtEnd)
                {
                    InjectHeader(env);
                }

                // A non-null ScriptTid means a header was written for this request and no footer
                // has been added yet.
                if (eumFooterBeforeHtml && HttpContext.Current.Items["ScriptTid"] != null)
                {
                    EUMUtils.EndEum();

                    Control control = env.This as Control;
                    if (control != null)
                    {
                        // Scans each top-level page control's children from last to first for a
                        // form followed directly by a literal; i stops at 1 because index i-1 is
                        // also read. For example, with children [head, form, literal], i=2 finds
                        // the form at 1 and the literal at 2.
                        foreach (Control ctl in control.Page.Controls)
                        {
                            for (int i = ctl.Controls.Count - 1; i > 0; i--)
                            {
                                if (ctl.Controls[i - 1] is System.Web.UI.HtmlControls.HtmlForm && ctl.Controls[i] is LiteralControl)
                                {
                                    System.Web.UI.LiteralControl lastCtl = (System.Web.UI.LiteralControl)ctl.Controls[i];
                                    string script = EUMUtils.getScriptSuffix();
                                    if (!string.IsNullOrEmpty(script))
                                    {
                                        // Prepending puts the suffix ahead of the literal's
                                        // existing text, so it renders right after the form.
                                        lastCtl.Text = script + lastCtl.Text;
                                        HttpContext.Current.Items["ScriptTid"] = null;
                                    }
                                    // Returns after the first match even if the suffix was empty,
                                    // so at most one literal is changed.
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "Error at EUMHeadInterceptor::MethodEnd. Disabling EUM.");
                EUMUtils.IsEumDisabled = true;
            }
        }

        public void Cleanup()
        {
        }
    }
}
