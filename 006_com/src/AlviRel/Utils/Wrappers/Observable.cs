/*
 * Observer registry with a changed flag: setChanged marks a change, and notifyObservers does
 * nothing unless the flag is set. Otherwise it clears the flag and calls update on each observer
 * with itself and the argument. Null observers are ignored on add and delete.
 */
using System.Runtime.CompilerServices;
using com.alvirel.ee.util.csspecific.collections;

namespace AlviRel.Utils.Wrappers
{
    public class Observable
    {
        private readonly object _syncRoot = new object();

        private bool _changed;
        private readonly ADConcurrentSet<Observer> _observers = new ADConcurrentSet<Observer>();

        public void addObserver(Observer o)
        {
            if (o != null) _observers.add(o);
        }

        public void deleteObserver(Observer o)
        {
            if (o != null) _observers.remove(o);
        }

        public virtual void notifyObservers()
        {
            notifyObservers(null);
        }

        public void notifyObservers(object arg)
        {
            lock (_syncRoot)
            {
                if (!_changed) return;
            }
            // Cleared before the callbacks, so a setChanged made during an update takes effect on
            // the next notifyObservers.
            clearChanged();

            foreach (var observer in _observers.getProperSet())
                observer.update(this, arg);
        }

        protected void setChanged()
        {
            lock (_syncRoot)
            {
                _changed = true;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected void clearChanged()
        {
            lock (_syncRoot)
            {
                _changed = false;
            }
        }
    }
}
