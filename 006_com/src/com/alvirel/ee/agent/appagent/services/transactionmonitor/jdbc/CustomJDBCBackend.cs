/*
 * Describes one named custom JDBC backend and decides whether a JDBC connection URL belongs to it.
 * The URL pattern is a StringMatch kept in field r of bean; setUrlMatch stores it and isMatch
 * hands the URL to its matchString, so setUrlMatch must run before isMatch.
 */
using System.Text;
using com.alvirel.ee.agent.appagent.services.logmonitoring.guidmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using ou = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
    public class CustomJDBCBackend 
    {
        private string name;

        private LogGuidInjector.o bean = new LogGuidInjector.o();

        public  CustomJDBCBackend(string name)
        {
            this.name = name;
        }

        public virtual string getName()
        {
            return name;
        }

        public virtual bool isMatch(string jdbcURL)
        {
            return bean.r.matchString(jdbcURL);
        }

        public virtual void setUrlMatch(StringMatch urlMatch)
        {
            this.bean.r = urlMatch as StringMatch;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // Concatenates two fixed labels, the name, a single quote, a third label, the
            // StringMatch's text and a closing brace.
            builder.Append(ou.CustomActivityNamingRule.u(14, 1, 1655672061, 7)).Append(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(2, 0, 1859159202)).Append(name).Append('\'').Append(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737627249, 8, 14)).Append(bean.r).Append('}');

            return builder.ToString();
        }

        /// <summary>
        /// Pairs an optional call type with a string value; the call type stays null until
        /// assigned.
        /// </summary>
        internal sealed class CallTypeEntry
        {
            internal com.alvirel.ee.controller.api.constants.CallType? callType;
            internal string value;

            internal CallTypeEntry()
            {
            }
        }
    }
}
