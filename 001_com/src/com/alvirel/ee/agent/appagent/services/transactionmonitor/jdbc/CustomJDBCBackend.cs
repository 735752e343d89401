/*
 * Names a custom JDBC back end and uses a StringMatch to decide whether a JDBC URL belongs to it.
 */
using System.Linq;
using System.Text;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
    public class CustomJDBCBackend
    {
        private string name;
        private StringMatch urlMatch;

        public CustomJDBCBackend(string name)
        {
            this.name = name;
        }

        public  virtual string getName()
        {
            return name;
        }

        /// <summary>
        /// The constructor does not set urlMatch, so setUrlMatch has to be called before isMatch.
        /// </summary>
        public virtual bool isMatch(string jdbcURL)
        {
            return urlMatch.matchString(jdbcURL);
        }

        public  virtual void setUrlMatch(StringMatch urlMatch)
        {
            this.urlMatch = urlMatch;
        }

        /// <summary>
        /// Produces, for example, CustomJDBCBackend{name='x', urlMatch=...}, with urlMatch rendered
        /// by its own ToString.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("CustomJDBCBackend");
            stringBuilder.Append("{name='").Append(name).Append('\'');
            stringBuilder.Append(", urlMatch=").Append(urlMatch);
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }
    }
}
