/*
 * Wraps an Observable so components can subscribe to hot enable and disable changes. Notifying
 * marks the state changed and then passes the new flag to every observer registered through this
 * object.
 */
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;


namespace com.alvirel.ee.agent.appagent.kernel
{
    public class HotEnableDisableNotifier : Observable
    {
        public HotEnableDisableNotifier(){}

        public virtual void notifyEnableDisableListeners( bool enabled )
        {
            setChanged();
            notifyObservers( System.Convert.ToBoolean( enabled ) );
        }

        public virtual void registerHotEnableDisableObserver( Observer listener )
        {
            addObserver( listener );
        }

        public virtual void deregisterEnableDisableListeners( Observer observer )
        {
            deleteObserver( observer );
        }
    }
}
