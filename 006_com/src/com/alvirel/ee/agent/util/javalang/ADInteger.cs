/*
 * Wraps a mutable int in a shared holder and offers counter operations in get-then-change and
 * change-then-get forms. Equality and the hash code follow the current value, not the instance.
 */
namespace com.alvirel.ee.agent.util.javalang
{
    using System;

    using com.alvirel.ee.agent.appagent.kernel.config.acnp;

    public sealed class ADInteger
    {
        private NodePropertyListener.IntHolder _value = new NodePropertyListener.IntHolder();

        public ADInteger(int value)
        {
            _value.val = value;
        }

        public int get()
        {
            return _value.val;
        }

        public void increment()
        {
            _value.val = _value.val + 1;
        }

        /// <summary>
        /// Returns the new value: starting at 5, the result is 6 and the value stays 6.
        /// </summary>
        public int incrementAndGet()
        {
            return _value.val = _value.val + 1;
        }

        /// <summary>
        /// Returns the value from before the change: starting at 5, the result is 5 and the value
        /// becomes 6.
        /// </summary>
        public int getAndIncrement()
        {
            int old = _value.val;
            _value.val = old + 1;
            return old;
        }

        public int decrementAndGet()
        {
            return _value.val = _value.val - 1;
        }

        public int getAndDecrement()
        {
            int old = _value.val;
            _value.val = old - 1;
            return old;
        }

        public int getAndSet(int newValue)
        {
            int old = _value.val;
            _value.val = newValue;
            return old;
        }

        /// <summary>
        /// Two separate instances that hold the same number are equal.
        /// </summary>
        public override bool Equals(object @object)
        {
            if (@object == null)
            {
                return false;
            }
            if (!(@object is ADInteger))
            {
                return false;
            }
            var other = (ADInteger)@object;
            return _value.val == other._value.val;
        }

        /// <summary>
        /// The hash is the current value, so changing an instance that is stored as a key in a
        /// hash-based collection makes it unfindable there.
        /// </summary>
        public override int GetHashCode()
        {
            return _value.val;
        }

        public override string ToString()
        {
            return Convert.ToString(_value.val);
        }
    }
}
