/*
 * Holds one double set at construction; doubleValue returns it, and subclasses may override that.
 */
namespace com.alvirel.ee.util.spi
{
    public class BoxedDouble
    {
        private double value;

        public BoxedDouble(double value)
        {
            this.value = value;
        }

        public virtual double doubleValue()
        {
            return value;
        }
    }
}
