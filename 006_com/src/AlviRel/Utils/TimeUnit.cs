/*
 * Time units numbered from DAYS at 0 to MICROSECONDS at 5, largest first.
 */
namespace AlviRel.Utils
{
    public enum TimeUnit
    {
        DAYS = 0,
        HOURS = 1,
        MINUTES = 2,
        SECONDS = 3,
        MILLISECONDS = 4,
        MICROSECONDS = 5,
    }
}
