using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.util.csspecific.atomic
{
    /// <summary>
    /// Obfuscated name of AtomicInteger.
    /// </summary>
    internal class dd : AtomicInteger, cm
    {
        public dd()
        {
        }

        public dd(int initialValue) : base(initialValue)
        {
        }

        public void vh(int value)
        {
            set(value);
        }
    }
}
