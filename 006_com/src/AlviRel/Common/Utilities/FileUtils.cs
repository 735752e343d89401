/*
 * Writes text to a file, retrying after IOException with a fixed pause between attempts.
 */
using System.IO;
using System.Threading;

namespace AlviRel.Common.Utilities
{
    internal static class FileUtils
    {
        public static void WriteToFileWithRetry(string filePath, string content, int maxRetries = 3, int delayBetweenRetries = 1000)
        {
            // Attempt to write the file with retries
            int attempts = 0;
            while (true)
            {
                try
                {
                    File.WriteAllText(filePath, content);
                    break; // Exit loop if write is successful
                }
                catch (IOException ex)
                {
                    attempts++;
                    // maxRetries counts total attempts: with the defaults, the write is tried
                    // three times with two one-second sleeps before the wrapping IOException is
                    // thrown. Other exception types are not retried.
                    if (attempts >= maxRetries)
                    {
                        throw new IOException($"Failed to write to file after {maxRetries} attempts.", ex);
                    }
                    Thread.Sleep(delayBetweenRetries);
                }
            }
        }
    }
}
