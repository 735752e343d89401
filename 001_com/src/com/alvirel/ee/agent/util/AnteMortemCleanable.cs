namespace com.alvirel.ee.agent.util
{
    /// <summary>
    /// An object that releases what it holds before it is discarded.
    /// </summary>
    public interface AnteMortemCleanable
    {
        void anteMortemCleanup();
    }
}
