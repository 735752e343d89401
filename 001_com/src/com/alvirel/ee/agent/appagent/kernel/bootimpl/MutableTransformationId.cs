/*
 * Mutable integer transformation id in which 0 means unset and int.MaxValue marks unknown. isSet
 * tests only against UNSET, so an id marked unknown still counts as set.
 */
namespace com.alvirel.ee.agent.appagent.kernel.bootimpl
{
    public class MutableTransformationId
    {
        public const int UNSET = 0;
        public const int UNKNOWN = int.MaxValue; // 0x7FFFFFFF
        private int value;

        public MutableTransformationId(int value)
        {
            this.value = value;
        }

        public int getValue()
        {
            return this.value;
        }

        public void setValue(int value)
        {
            this.value = value;
        }

        public void setAsUnknown()
        {
            value = UNKNOWN;
        }

        public bool isSet()
        {
            return value != UNSET;
        }

        public void reset()
        {
            this.value = UNSET;
        }
    }
}
