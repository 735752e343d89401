/*
 * Loads a logging configuration from native code as protobuf bytes, turns each configured channel
 * into a filter, and answers whether a channel and level should be logged and what minimum level a
 * channel has. The static constructor fills the shared static filter list once, through
 * RefreshLoggingConfiguration, before any public member runs. GetChannelLogLevel uses the first
 * matching filter in configuration order, while ShouldLog accepts a message if any filter passes
 * it. Log sends a message to native code together with the calling thread's managed id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AlviRel.Log;
namespace AlviRel.Log.Boost
{
    class LoggerAPI
    {
        /// <summary>
        /// The numeric values matter because the constructor of ChannelFilter casts the
        /// configuration's integer operation values straight to this enum; an unlisted value falls
        /// to the default case and never matches.
        /// </summary>
        private enum StringOperation
        {
            /// <summary>
            /// Matches every channel name, so a noop entry in the excluded wildcards excludes every
            /// channel.
            /// </summary>
            noop = 0x0,
            contains = 0x1,
            starts_with = 0x2,
            ends_with = 0x3,
            equals = 0x4
        }

        /// <summary>
        /// One configured channel rule: a name pattern with its operation, a minimum level, and
        /// exclusions that override a pattern match.
        /// </summary>
        private class  ChannelFilter
        {
            public string ChannelName {get;set;}
	        public StringOperation Operation { get; set; }
            public int MinLogLevel { get; set; }

            private List<string> _excludedChannels;
            private  Dictionary<string, StringOperation> _excludedWildcardChannels;


            public IEnumerable<string> ExcludedChannels
            {
                get { return _excludedChannels; }
            }
            public ChannelFilter(AlviRel.Agent.Log.LoggingConfiguration.Types.Channel channelConfiguration)
            {
                this.ChannelName = channelConfiguration.ChannelName;
                this.Operation = (StringOperation)channelConfiguration.StringOperation;
                this.MinLogLevel = (int)channelConfiguration.MinLogLevel;
                this._excludedChannels = new List<string>(channelConfiguration.ExcludedChannels);
                this._excludedWildcardChannels = new Dictionary<string, StringOperation>();
                foreach(var wildcardChannel in channelConfiguration.ExcludedWildcardChannels)
                {
                    // The indexer, not Add, is used, so a repeated wildcard name keeps the last
                    // operation instead of throwing.
                    _excludedWildcardChannels[wildcardChannel.ChannelName] = (StringOperation)wildcardChannel.StringOperation;
                }
            }
            /// <summary>
            /// Exclusions are checked before the pattern, so they always win. Example: ChannelName
            /// "Net" with starts_with and excluded "Net.Http" gives false for "Net.Http" and true
            /// for "Net.Tcp".
            /// </summary>
            public bool IsMatch(string channelName)
            {
                if (_excludedChannels.Contains(channelName))
                    return false;

                foreach (KeyValuePair<string, StringOperation> kvp in _excludedWildcardChannels)
                {
                    if(applyStringOperationAndGetResult(channelName,kvp.Key,kvp.Value))
                        return false;
                }

                return applyStringOperationAndGetResult(channelName, ChannelName, Operation);
            }

            public bool ShouldLog(string channelName,int logLevel)
            {
                // The level is checked first, so a low level skips the string matching entirely.
                return logLevel >= MinLogLevel && IsMatch(channelName);
            }

            /// <summary>
            /// Compares the channel name against a pattern; a null channel name throws for every
            /// operation except noop.
            /// </summary>
            private static bool applyStringOperationAndGetResult(string actualString, string stringToCompare, StringOperation stringOperation)
            {
                switch (stringOperation)
                {
                    case StringOperation.noop:
                        return true;
                    case StringOperation.contains:
                        return actualString.Contains(stringToCompare);
                    case StringOperation.starts_with:
                        return actualString.StartsWith(stringToCompare);
                    case StringOperation.ends_with:
                        return actualString.EndsWith(stringToCompare);
                    case StringOperation.equals:
                        return actualString.Equals(stringToCompare);
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Shared by all callers; it is created and filled in the static constructor.
        /// </summary>
        private static readonly List<ChannelFilter> ChannelFilters;
        static LoggerAPI()
        {
            // Must exist before RefreshLoggingConfiguration runs, since that method clears it and
            // adds to it.
            ChannelFilters= new List<ChannelFilter>();
            RefreshLoggingConfiguration();          
        }

        private static void RefreshLoggingConfiguration()
        {
            try
            {
                var loggingConfiguration = GetLoggingConfiguration();
                if (loggingConfiguration == null)
                {
                    // On this path, existing filters are kept; at startup the list is empty, so
                    // ShouldLog is false and GetChannelLogLevel is Off for every channel.
                    LoggerAPI.Log(typeof(LoggerAPI).FullName, 3, "Failed in getting logging configuration. This will result in missing of data in log files.");
                    return;
                }
                // The list is cleared only after a configuration is obtained, so failing to obtain
                // one leaves the previous filters in place.
                ChannelFilters.Clear();
                foreach(var channel in loggingConfiguration.Channels)
                {
                    ChannelFilters.Add(new ChannelFilter(channel));
                }
            }
            catch(Exception ex)
            {
                // Catching here keeps an exception out of the static constructor, where it would
                // surface as a TypeInitializationException. A failure partway through the loop
                // leaves only the filters added so far.
                LoggerAPI.Log(typeof(LoggerAPI).FullName, 3, String.Format("Exception occurred: {0} while getting logging configuration. This will result in missing of data in log files.",ex));
            }
        }

        public static AlviRel.Agent.Log.LoggingConfiguration GetLoggingConfiguration()
        {
            byte[] protoBytes;
            // Returns null when the native call reports failure; otherwise it parses the returned
            // bytes.
            if(!LoggerNativeAPI.GetLoggingConfiguration(out protoBytes))
                return null;
            
            return AlviRel.Agent.Log.LoggingConfiguration.Parser.ParseFrom(protoBytes);
        }
        /// <summary>
        /// Only the first matching filter in configuration order decides the level, whatever later
        /// filters say; no match gives Off.
        /// </summary>
        public static LogLevel GetChannelLogLevel(string channelName)
        {
            foreach(var filter in ChannelFilters)
            {
                if(filter.IsMatch(channelName))
                {
                    // MinLogLevel is an unchecked integer from the configuration, so it is
                    // verified against LogLevel before the cast.
                    if(Enum.IsDefined(typeof(LogLevel),filter.MinLogLevel))
                    {
                        return (LogLevel)filter.MinLogLevel;
                    }
                    LoggerAPI.Log(typeof(LoggerAPI).FullName, 3, String.Format("Invalid MinLogLevel value: {0} for channel: {1}. Defaulting to LogLevel.Off.",filter.MinLogLevel, channelName));
                    return LogLevel.Off;
                }
            }
            return LogLevel.Off;
        }

        public static bool ShouldLog(string channelName,int logLevel)
        {
            // Any single passing filter is enough; an empty list always yields false.
            foreach (var filter in ChannelFilters)
            {
                if (filter.ShouldLog(channelName, logLevel))
                    return true;
            }
            return false;
        }

        public static void Log(string channelName, int level, string message)
        {
            // The managed thread id of the caller is sent along with each message.
            LoggerNativeAPI.Log(channelName, level, System.Threading.Thread.CurrentThread.ManagedThreadId, message);
        }

    }
}
