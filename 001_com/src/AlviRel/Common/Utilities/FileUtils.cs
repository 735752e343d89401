/*
 * Writes text to a file, retrying after a pause when the write throws an IOException, and rethrows
 * it wrapped once the attempts run out.
 */
using System.IO;
using System.Threading;

namespace AlviRel.Common.Utilities
{
    internal static class FileUtils
    {
        public static void WriteToFileWithRetry(string filePath, string content, int maxRetries = 3, int delayBetweenRetries = 1000)
        {
            int retryCount = 0;
            while (true)
            {
                try
                {
                    File.WriteAllText(filePath, content);
                    break; // exit the retry loop when file write is successful
                }
                catch (IOException ex)
                {
                    retryCount++;
                    // maxRetries counts total attempts: with the default 3, the third failure
                    // throws; 0 or 1 throws on the first failure without sleeping.
                    if (retryCount >= maxRetries)
                    {
                        throw new IOException($"Failed to write to file after {maxRetries} attempts.", ex);
                    }
                    Thread.Sleep(delayBetweenRetries);
                }
            }
        }
    }
}
