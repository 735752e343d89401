/*
 * Reads configuration properties through a process-wide override dictionary that falls back to
 * PropertyUtil.GetProperty, and also exposes environment variables, the process id and the machine
 * name. Values written with SetSystemProperty or setProperty shadow the fallback until
 * ClearCacheForTest empties the dictionary. A ReaderWriterLock guards the dictionary, so reads can
 * run side by side while writes run alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using AlviRel.Agent.java.util;
using AlviRel.Common;
using AlviRel.Log;
using Properties = AlviRel.Agent.java.util.Properties;
using Logger = AlviRel.Log.ILogger;

namespace com.alvirel.ee.util.system
{
    internal static class SystemUtils
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.SystemUtils");


        internal static void ClearCacheForTest()
        {
            Cache.ClearCache();
        }

        public static void SetSystemProperty(string propName, string value)
        {
            Cache.SetValue(propName, value);
        }

        public static string getProperty(string propName)
        {
            string value = Cache.GetValue(propName);
            // Empty strings are reported as null, so callers cannot tell "" from an absent
            // property.
            return string.IsNullOrEmpty(value) ? null : value;
        }

        public static int getPropertyAsInt(string propName, int defaultValue)
        {
            // Only a null lookup falls back to defaultValue; a stored empty or non-numeric value
            // makes Int32.Parse throw FormatException.
            return Int32.Parse(Cache.GetValue(propName) ?? defaultValue.ToString());
        }

        public static bool getPropertyAsBool(string propName, bool defaultValue = false)
        {
            // defaultValue.ToString() gives "True" or "False", and Boolean.Parse accepts both.
            return Boolean.Parse(Cache.GetValue(propName) ?? defaultValue.ToString());
        }

        public static string getProperty(string propName, string def)
        {
            var value = Cache.GetValue(propName);
            return string.IsNullOrEmpty(value) ? def : value;
        }

        public static Properties getSystemProperties()
        {
            var envVariables = System.Environment.GetEnvironmentVariables();
            var dict = new Dictionary<string, string>();
            foreach (DictionaryEntry de in envVariables)
            {
                // Variables with empty values are skipped, and both keys and values are cast to
                // string.
                if (!string.IsNullOrEmpty((string)de.Value))
                    dict.Add((string)de.Key, (string)de.Value);
            }
            return new Properties(dict);
        }

        public static string getenv(string envVariableName)
        {
            if (string.IsNullOrEmpty(envVariableName)) return null;
            var val = System.Environment.GetEnvironmentVariable(envVariableName);
            return string.IsNullOrEmpty(val) ? null : val;
        }

        public static void setProperty(string name, string value)
        {
            SetSystemProperty(name, value);
        }

        /// <summary>
        /// Read once when the class is initialized, so every call returns the same string.
        /// </summary>
        static readonly string processId = Process.GetCurrentProcess().Id.ToString();
        public static string getVMPID()
        {
            return processId;
        }

        public static string getVMPID(Logger iLogger)
        {
            return processId;
        }

        public static string getLocalHostName()
        {
            return System.Environment.MachineName;
        }

        private static class Cache
        {
            private static void EnterReadLock()
            {
                _Lock.AcquireReaderLock(Timeout.Infinite);
            }
            private static void ExitReadLock()
            {
                _Lock.ReleaseReaderLock();
            }
            private static void EnterWriteLock()
            {
                _Lock.AcquireWriterLock(Timeout.Infinite);
            }
            private static void ExitWriteLock()
            {
                _Lock.ReleaseWriterLock();
            }
            public static string GetValue(string propName)
            {
                try
                {
                    EnterReadLock();
                    // A key set to null still counts as present, so after SetValue(name, null)
                    // lookups return null without consulting PropertyUtil.
                    if (_PropagatedSystemProperties.ContainsKey(propName))
                    {
                        return _PropagatedSystemProperties[propName];
                    }
                }
                finally
                {
                    ExitReadLock();
                }
                // The read lock has already been released at this point; the return inside the try
                // above still runs the finally block.
                return PropertyUtil.GetProperty(propName);
            }
            public static void SetValue(string propName, string value)
            {
                try
                {
                    EnterWriteLock();
                    _PropagatedSystemProperties[propName] = value;
                }
                finally
                {
                    ExitWriteLock();
                }
            }
            public static void ClearCache()
            {
                try
                {
                    EnterWriteLock();
                    _PropagatedSystemProperties.Clear();
                }
                finally
                {
                    ExitWriteLock();
                }
            }

            /// <summary>
            /// All three cache operations share this lock and wait on it with Timeout.Infinite, so
            /// a caller blocks until the lock is free.
            /// </summary>
            private static ReaderWriterLock _Lock = new ReaderWriterLock();
            private static Dictionary<string, string> _PropagatedSystemProperties = new Dictionary<string, string>();
        }
    }
}
