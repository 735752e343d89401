using System;

namespace com.alvirel.ee.util.system
{
    /// <summary>
    /// Java's Runtime queries the agent makes.
    /// </summary>
    internal static class RuntimeUtils
    {
        public static int availableProcessors()
        {
            return Environment.ProcessorCount;
        }
    }
}
