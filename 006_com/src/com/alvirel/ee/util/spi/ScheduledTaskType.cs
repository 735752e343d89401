/*
 * Kinds of scheduled task; WORK is the only one defined.
 */
namespace com.alvirel.ee.util.spi
{
    public enum ScheduledTaskType
    {
        WORK
    }
}
