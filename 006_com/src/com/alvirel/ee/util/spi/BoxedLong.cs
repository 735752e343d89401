/*
 * Holds one long set at construction; longValue returns it, and subclasses may override that.
 */
namespace com.alvirel.ee.util.spi
{
    public class BoxedLong
    {
        private long value;

        public BoxedLong(long value)
        {
            this.value = value;
        }

        public virtual long longValue()
        {
            return value;
        }
    }
}
