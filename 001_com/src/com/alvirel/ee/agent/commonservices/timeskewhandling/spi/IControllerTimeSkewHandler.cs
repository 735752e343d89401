/*
 * Adjusts a long time value for controller skew, and also reports whether skew is present and
 * returns a snapshot of it.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
namespace com.alvirel.ee.agent.commonservices.timeskewhandling.spi
{
    public interface IControllerTimeSkewHandler
    {
        long adjustWithSkew(long time);

        bool isTimeSkewed();

        ControllerTimeSkewSnapshot getTimeSkewSnapshot();
    }
}
