/*
 * Generic producer whose get returns an instance of I.
 */
namespace com.alvirel.ee.service.analytics.common
{
    public interface Supplier<I>
    {
        I get();
    }
}
