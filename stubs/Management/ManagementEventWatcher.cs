// Stand-in for System.Management.ManagementEventWatcher, which delivers the events of a WQL event query. The
// one event class the callers ask for, Win32_ProcessStartTrace (a process started: ProcessID, ProcessName), is
// watched by looking under /proc every second for processes that were not there before; any other class is
// invalid.
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace System.Management
{
    public class ManagementEventWatcher : IDisposable
    {
        private readonly WqlEventQuery _query;
        private Timer _timer;
        private HashSet<int> _running;

        public ManagementEventWatcher(WqlEventQuery query)
        {
            _query = query;
        }

        public event EventHandler<EventArrivedEventArgs> EventArrived;

        public void Start()
        {
            WqlQuery query = WqlQuery.Parse(_query.QueryString);
            if (!string.Equals(query.ClassName, "Win32_ProcessStartTrace", StringComparison.OrdinalIgnoreCase))
            {
                throw new ManagementException("Invalid class");
            }
            _running = new HashSet<int>(LocalMachine.ProcessIds());
            _timer = new Timer(state => RaiseStarted(query), null, 1000, 1000);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private void RaiseStarted(WqlQuery query)
        {
            var running = new HashSet<int>(LocalMachine.ProcessIds());
            foreach (IDictionary<string, object> started in LocalMachine.StartTraces(running.Except(_running)))
            {
                if (query.Matches(started))
                {
                    IDictionary<string, object> selected = query.Select(started);
                    EventArrived?.Invoke(this, new EventArrivedEventArgs(new ManagementBaseObject(() => selected)));
                }
            }
            _running = running;
        }
    }
}
