/*
 * Stores one socket event as an immutable value made of its type, its local and remote endpoints
 * and the source class name. Equality and hashing cover all six fields, so two events built from
 * the same values compare equal and hash alike. This lets them serve as dictionary keys or set
 * members.
 */
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents
{
    public class SocketEvent
    {
        public SocketEvent(string eventType, string localHost, int localPort, string remoteHost, int remotePort, string classNameSource)
        {
            this.eventType = eventType;
            this.localHost = localHost;
            this.localPort = localPort;
            this.remoteHost = remoteHost;
            this.remotePort = remotePort;
            this.classNameSource = classNameSource;
        }

        private readonly string eventType;

        private readonly string localHost;

        private readonly int localPort;

        private readonly string remoteHost;

        private readonly int remotePort;

        /// <summary>
        /// Has no getter, yet it takes part in ToString, equality and the hash.
        /// </summary>
        private readonly string classNameSource;

        public virtual string getLocalHost()
        {
            return localHost;
        }

        public virtual int getLocalPort()
        {
            return localPort;
        }

        public virtual string getRemoteHost()
        {
            return remoteHost;
        }

        public virtual int getRemotePort()
        {
            return remotePort;
        }

        public virtual string getEventType()
        {
            return eventType;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("SocketEvent{");
            sb.Append("eventType='").Append(eventType).Append('\'');
            sb.Append(", localHost='").Append(localHost).Append('\'');
            sb.Append(", localPort=").Append(localPort);
            sb.Append(", remoteHost='").Append(remoteHost).Append('\'');
            sb.Append(", remotePort=").Append(remotePort);
            sb.Append(", classNameSource=").Append(classNameSource);
            sb.Append('}');
            return sb.ToString();
        }

        protected bool Equals(SocketEvent other)
        {
            // Strings are compared by value with ==, and two nulls in the same field count as
            // equal.
            return eventType == other.eventType
                   && localHost == other.localHost
                   && localPort == other.localPort
                   && remoteHost == other.remoteHost
                   && remotePort == other.remotePort
                   && classNameSource == other.classNameSource;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so an instance of a subclass never equals a
            // plain SocketEvent with the same fields.
            if (obj.GetType() != GetType()) return false;
            return Equals((SocketEvent) obj);
        }

        public override int GetHashCode()
        {
            // unchecked makes the multiplications wrap on overflow even in a checked build. With
            // all strings null, localPort 1 and remotePort 2, the steps give 0, 0, 1, 397, 157611
            // and 62571567.
            unchecked
            {
                var hashCode = (eventType != null ? eventType.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (localHost != null ? localHost.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ localPort;
                hashCode = (hashCode * 397) ^ (remoteHost != null ? remoteHost.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ remotePort;
                hashCode = (hashCode * 397) ^ (classNameSource != null ? classNameSource.GetHashCode() : 0);
                return hashCode;
            }
        }

        public static bool operator ==(SocketEvent left, SocketEvent right)
        {
            // Calls the static object.Equals, which handles nulls and identical references before
            // calling the Equals override, so this operator never calls itself.
            return Equals(left, right);
        }

        public static bool operator !=(SocketEvent left, SocketEvent right)
        {
            return !Equals(left, right);
        }
    }
}
