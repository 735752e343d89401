/*
 * Declares a serializable exception type and a random number source whose single shared instance
 * draws from a Random held separately for each thread.
 */
using System;

namespace com.alvirel.ee.service.netviz.util
{
    [Serializable]
    class ExecutionException : Exception
    {
        public ExecutionException()
        {
        }

        public ExecutionException(string message) : base(message)
        {
        }

        public ExecutionException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    internal class ThreadLocalRandom
    {
        [ThreadStatic] public static Random random;

        public static readonly ThreadLocalRandom instance = new ThreadLocalRandom();

        public static ThreadLocalRandom current()
        {
            // Every call replaces the calling thread's Random, so current() has to run on a thread
            // before Next is used there.
            random = new System.Random();
            return instance;
        }

        public int Next(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}
