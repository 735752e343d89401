/*
 * Carries a log message as the event object and uses the event type as the log level, capturing
 * any exception as text once at construction.
 */
using System.Text;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.debug.events;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.host;
using com.alvirel.ee.util.exceptionop;

namespace com.alvirel.ee.agent.debug.nonboot.events
{
    public class AgentDebugLogEvent : AgentDebugEventBase
    {
        private const long serialVersionUID = -861007505884453351L;

        private CustomJMSBackend.i exceptionText = new CustomJMSBackend.i();

        /// <summary>
        /// A null message is replaced by fixed text, so the event object is never null; when t is
        /// given, gh.e writes it into a StringBuilder and only the resulting string is kept.
        /// </summary>
        public AgentDebugLogEvent(string type, object message, System.Exception t)
            : base(type, message == null ? yi.l(null, 1289255315, ':', 6) : message.ToString())
        {
            if (t != null)
            {
                StringBuilder h = new StringBuilder();
                gh.e(t, h);
                exceptionText.j = h.ToString();
            }
            else
            {
                exceptionText.j = null;
            }
        }


        public virtual string getException()
        {
            return exceptionText.j;
        }


        public virtual string getMessage()
        {
            return (string) getEventObject();
        }


        public virtual string getLogLevel()
        {
            return getEventType();
        }
    }
}
