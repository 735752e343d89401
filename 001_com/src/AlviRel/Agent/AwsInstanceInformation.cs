/*
 * Fetches this machine's AWS instance id from the instance metadata endpoint and reports whether
 * the feature is switched on by an environment variable. The static constructor reads that
 * variable once to set IsAwsInstanceIdEnabled. The id is fetched lazily, by one GET request, on
 * the first read of AwsInstanceId. Any failure is logged as a warning and produces null rather
 * than an exception. Nothing in this class makes the fetch depend on the enable flag.
 */
using System;
using System.IO;
using AlviRel.Log;
using AlviRel.Controller_api.Communication.Http;

namespace AlviRel.Agent
{
    public class AwsInstanceInformation
    {
        private static readonly LazyLogger Log = new LazyLogger("AlviRel.Agent.Conf.AwsInstanceInformation");
        private const string AwsInstanceEnableEnvVar = "alvirel.aws.instance.enabled";
        private const string AwsInstanceIdServer = @"http://169.254.169.254/";
        private const string AwsInstanceIdUrl = @"latest/meta-data/instance-id";
        public static readonly bool IsAwsInstanceIdEnabled;
        /// <summary>
        /// PublicationOnly lets racing threads each run this factory and publishes the first
        /// result. The factory catches every exception and returns null, so a failed fetch is
        /// stored as null and is not retried.
        /// </summary>
        private static readonly Lazy<string> AwsInstanceIdLazy = new Lazy<string>(() =>
        {
            try
            {
                using (var communicator = HttpCommunicator.Create(new HttpCommunicatorSettings(new Uri(AwsInstanceIdServer))))
                {
                    string awsInstanceId = null;
                    // This inner catch logs an unsuccessful HTTP response separately from other
                    // errors, such as connection or URI failures, which reach the outer catch.
                    try
                    {
                        // The metadata response body is read whole as UTF-8; the timeout is
                        // 5000 milliseconds.
                        communicator.Send(new byte[0], new Uri(AwsInstanceIdUrl, UriKind.Relative), "GET", null, stream =>
                        {
                            var reader = new StreamReader(stream, System.Text.Encoding.UTF8);
                            awsInstanceId = reader.ReadToEnd();

                        }, timeout: 5000);
                    }
                    catch (HttpCommunicatorException e)
                    {
                        Log.Warn($"Failed to get Aws Instance Id. Response is not successful due to {e}");
                        return null;
                    }

                    Log.Info($"Aws Instance id [{awsInstanceId}]");

                    return awsInstanceId;
                }
            }
            catch (Exception e)
            {
                Log.Warn($"Failed to get Aws Instance Id. Error: {e}");
                return null;
            }
        }, System.Threading.LazyThreadSafetyMode.PublicationOnly);
        public static string AwsInstanceId => AwsInstanceIdLazy.Value;

        static AwsInstanceInformation()
        {
            var awsInstanceIdEnableStr = Environment.GetEnvironmentVariable(AwsInstanceEnableEnvVar);
            var result = false;
            // For example, "true" or "True" enables the feature; "1", "yes", an empty value or an
            // unset variable all leave it false, because TryParse fails or the empty check
            // short-circuits.
            IsAwsInstanceIdEnabled = !string.IsNullOrEmpty(awsInstanceIdEnableStr) &&
                                     bool.TryParse(awsInstanceIdEnableStr, out result) && result;
            Log.Info($"Property [Aws Instance Enable] is set to [{IsAwsInstanceIdEnabled}] based on Environment Variable " +
                     $"[{AwsInstanceEnableEnvVar}] value [{awsInstanceIdEnableStr}]");
        }
    }
}
