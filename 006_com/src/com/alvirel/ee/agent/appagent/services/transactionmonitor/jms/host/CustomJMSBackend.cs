/*
 * Describes a named JMS backend that claims queues whose names satisfy its queue matcher. Equality
 * and hashing depend on the name alone.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.host
{
    public class CustomJMSBackend
    {
        private string name;

        /// <summary>
        /// Starts as ALWAYS_MATCH, so until setQueueMatch is called every queue name matches.
        /// </summary>
        private StringMatch queueMatch = StringMatch.ALWAYS_MATCH;

        public CustomJMSBackend(string name)
        {
            this.name = name;
        }

        public virtual string getName()
        {
            return name;
        }

        public virtual void setQueueMatch(StringMatch queueMatch)
        {
            this.queueMatch = queueMatch;
        }

        public virtual bool isMatch(string queueName)
        {
            return queueMatch.matchString(queueName);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("CustomJMSBackend{");
            sb.Append("name='").Append(name).Append('\'');
            sb.Append(", queue='").Append(queueMatch);
            sb.Append('}');
            return sb.ToString();
        }

        /// <summary>
        /// Two backends with the same name are equal even when their queue matchers differ. A
        /// subclass instance never equals a base instance, because the exact runtime types must
        /// agree.
        /// </summary>
        public override bool Equals(object o)
        {
            if (this == o)
            {
                return true;
            }
            if (o == null || GetType() != o.GetType())
            {
                return false;
            }
            CustomJMSBackend that = (CustomJMSBackend)o;
            if (!name.Equals(that.name))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Kept consistent with Equals by hashing only the name.
        /// </summary>
        public override int GetHashCode()
        {
            return name.GetHashCode();
        }
    }
}
