/*
 * Pairs a backend name with a string matcher that decides which queue names belong to it; equality
 * and hashing rest on the name alone.
 */
using System;
using System.Text;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.host
{
    public class CustomJMSBackend
    {

        /// <summary>
        /// Until setQueueMatch is called, isMatch defers to ALWAYS_MATCH.
        /// </summary>
        private StringMatch queueMatch = StringMatch.ALWAYS_MATCH;

        private string name;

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
            sb.Append(nameof(CustomJMSBackend));
            sb.Append("{name='").Append(name).Append('\'');
            sb.Append(", queueMatch=").Append(queueMatch);
            sb.Append('}');
            return sb.ToString();
        }

        /// <summary>
        /// Two backends with the same name are equal even when their queue matchers differ, and the
        /// GetType comparison keeps a subclass instance from equalling a base one.
        /// </summary>
        public override bool Equals(object o)
        {
            if (this == o)
            {
                return true;
            }

            if (o == null || this.GetType() != o.GetType())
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

        public override int GetHashCode()
        {
            // Hashes the same field that Equals compares, so equal backends always produce equal
            // hash codes.
            return name.GetHashCode();
        }
    }
}
