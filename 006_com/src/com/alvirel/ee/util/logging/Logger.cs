/*
 * Logger interface that only extends ILogger and adds no members.
 */
namespace com.alvirel.ee.util.logging
{
    public interface Logger : ILogger
    {
    }
}
