/*
 * Writes the end-user-monitoring script into a rendered page, as a header or a footer, and only
 * while a current transaction exists. A header control gets the markup from the EUM context,
 * stores the transaction id in HttpContext.Items under "ScriptTid", writes the markup and then
 * notifies the context. A footer control writes only when that key is set, so within one request
 * the header control must render first.
 */
using System.Web;
using System.Web.UI;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;

namespace AlviRel.Agent.EUMUtil
{
    internal class EUMLiteralControl : LiteralControl
    {
        private static readonly LazyLogger Log =
            new LazyLogger("com.alvirel.eum. EUM Script");

        /// <summary>
        /// True selects the footer branch in Render and false selects the header branch.
        /// </summary>
        private readonly bool _footer;

        public EUMLiteralControl(string text, bool footer) : base(text)
        {
            _footer = footer;
        }

        protected override void Render(HtmlTextWriter output)
        {
            if (!DotNetAgent.Configuration.EumEnabled)
                return;
            var bt = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
            if (bt == null)
            {
                return;
            }

            if (_footer)
            {
                if (HttpContext.Current.Items["ScriptTid"] == null)
                    return;
                var footer = DotNetAgent.Kernel.getLifeCycleManager().getEndUserMonitoringDelegate().getFooter();
                Log.Trace("EUM Write footer by CPH");
                if (!string.IsNullOrEmpty(footer))
                {
                    output.Write(footer);
                    // Clearing the key after a non-empty footer stops a second footer control in
                    // the same request from writing again.
                    HttpContext.Current.Items["ScriptTid"] = null;
                }
            }
            else
            {
                var transactionId = bt.getTransaction().getId();
                // An id of zero or less writes nothing and leaves "ScriptTid" unset, so a later
                // footer also writes nothing.
                if (transactionId <= 0L)
                    return;

                var eumContext = TransactionMonitoringService.getTransactionMonitor().getEUMContext();
                if (eumContext == null)
                    return;

                var header = eumContext.generateHeader();
                if (header == null)
                    return;
                
                Log.Trace($"EUM Write header for bt {transactionId}{header}");
                HttpContext.Current.Items["ScriptTid"] = transactionId;
                output.Write(header);
                eumContext.notifyInjectedHeader();
            }
        }
    }
}
