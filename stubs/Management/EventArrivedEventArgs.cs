// Stand-in for System.Management.EventArrivedEventArgs: the WMI event a ManagementEventWatcher delivers.
namespace System.Management
{
    public class EventArrivedEventArgs : EventArgs
    {
        internal EventArrivedEventArgs(ManagementBaseObject newEvent)
        {
            NewEvent = newEvent;
        }

        public ManagementBaseObject NewEvent { get; }
    }
}
