/*
 * Records one socket event: an event type string, the local and remote host and port, and the
 * class name it came from. All values are set once in the constructor and there are no setters, so
 * an event does not change after it is built. Every field except classNameSource has a getter;
 * classNameSource is visible only through ToString.
 */
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents {
    public class SocketEvent {
        private readonly System.String localHost;
        private string remoteHost;
        private int localPort;
        private int remotePort;
        private string eventType;
        private string classNameSource;

        /// <summary>
        /// Hosts and ports alternate with the same types, so swapping local and remote arguments
        /// compiles silently; the order is local host, local port, remote host, remote port.
        /// </summary>
        public SocketEvent(System.String eventType, System.String localHost, int localPort, System.String remoteHost, int remotePort, System.String classNameSource) {
            this.eventType = eventType;
            this.localHost = localHost;
            this.localPort = localPort;
            this.remoteHost = remoteHost;
            this.remotePort = remotePort;
            this.classNameSource = classNameSource;
        }

        public virtual System.String getLocalHost() {
            return localHost;
        }

        public virtual int getLocalPort() {
            return localPort;
        }

        public virtual System.String getRemoteHost() {
            return remoteHost;
        }

        public virtual int getRemotePort() {
            return remotePort;
        }

        public virtual System.String getEventType() {
            return eventType;
        }

        /// <summary>
        /// String fields are quoted and ports are not, except classNameSource, which is appended
        /// unquoted; for example type X, host a, port 1 gives
        /// SocketEvent{eventType='X',localHost='a',localPort=1,...}. A null string appends nothing,
        /// so a null host prints as ''.
        /// </summary>
        public override System.String ToString() {
            StringBuilder sb = new StringBuilder("SocketEvent{"); // NOI18N
            sb.Append("eventType='").Append(eventType).Append('\''); // NOI18N
            sb.Append(",localHost='").Append(localHost).Append('\''); // NOI18N
            sb.Append(",localPort=").Append(localPort); // NOI18N
            sb.Append(",remoteHost='").Append(remoteHost).Append('\''); // NOI18N
            sb.Append(",remotePort=").Append(remotePort); // NOI18N
            sb.Append(",classNameSource=").Append(classNameSource); // NOI18N
            sb.Append('}');
            return sb.ToString();
        }
    }
}
