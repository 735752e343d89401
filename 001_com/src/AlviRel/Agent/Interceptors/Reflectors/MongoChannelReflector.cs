/*
 * Resolves the host and port of the server behind a Mongo channel object. AddressObject follows
 * one property chain from the channel down to an EndPoint and caches it. Host and Port then branch
 * on the kind of endpoint: an IPEndPoint is read directly, a DnsEndPoint is matched by full type
 * name and read through a reflected getter, and any other kind is logged. Values are cached per
 * instance once found. The static warning flags log the first problem at Error and later ones at
 * Trace.
 */
using System.Net;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    internal class MongoChannelReflector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.MongoChannelReflector");
        private static bool _warnedChannelObjectIsNull;
        private static bool _warnedAddressObjectIsNull;
        /// <summary>
        /// Unlike the static flags, this flag is per instance, so each new reflector logs its first
        /// unknown endpoint kind at Error.
        /// </summary>
        private bool _warnedAddressUnknown;

        private readonly object _channelObject;

        private string _host;
        /// <summary>
        /// Nullable, so "not yet read" is kept apart from a real port value.
        /// </summary>
        private int? _port;
        private EndPoint _addressObject;

        /// <summary>
        /// Followed in order: channel, then ConnectionDescription, ConnectionId, ServerId, and
        /// finally EndPoint.
        /// </summary>
        private static readonly string[] AddressGetterPropsArr = { "ConnectionDescription", "ConnectionId", "ServerId", "EndPoint" };

        public MongoChannelReflector(object mongoChannel)
        {
            if (mongoChannel == null)
            {
                Log.Log(_warnedChannelObjectIsNull ? LogLevel.Trace : LogLevel.Error, "Mongo Channel object is null");
                _warnedChannelObjectIsNull = true;
                return;
            }
            _channelObject = mongoChannel;
        }

        private static DynamicMethodUtils.SafeGetterDelegate<EndPoint, object> _serversGetter;
        private EndPoint AddressObject
        {
            get
            {
                // Only a non-null endpoint is cached; a null result walks the chain again on the
                // next read.
                if (_addressObject == null)
                {
                    if (_channelObject == null)
                    {
                        Log.Log(_warnedChannelObjectIsNull ? LogLevel.Trace : LogLevel.Error, "Can't get server endpoint, as Channel object is null");
                        _warnedChannelObjectIsNull = true;
                        return null;
                    }

                    DynamicMethodUtils.InitOnceGetterDelegate(ref _serversGetter, _channelObject, AddressGetterPropsArr);
                    // One delegate follows the whole property chain in a single call.
                    _addressObject = _serversGetter.Call(_channelObject);
                }
                return _addressObject;
            }
        }

        private static DynamicMethodUtils.SafeGetterDelegate<string, EndPoint> _hostDnsGetter;
        public string Host
        {
            get
            {
                if (_host == null)
                {
                    // Each use of AddressObject re-enters the getter, which returns the cached
                    // endpoint after the first success.
                    if (AddressObject == null)
                    {
                        Log.Log(_warnedAddressObjectIsNull ? LogLevel.Trace : LogLevel.Error, "Can't get Host, as Address object is null");
                        _warnedAddressObjectIsNull = true;
                        return null;
                    }
                    var ipEndpoint = (AddressObject as IPEndPoint);
                    if (ipEndpoint != null)
                        _host = ipEndpoint.Address?.ToString();
                    else if (AddressObject.GetType().FullName == "System.Net.DnsEndPoint")
                    {
                        DynamicMethodUtils.InitOnceGetterDelegate(ref _hostDnsGetter, AddressObject, "Host");
                        _host = _hostDnsGetter.Call(AddressObject);
                    }
                    else
                    {
                        // For any other endpoint kind, _host stays null and 0 is never involved;
                        // the next read tries again.
                        Log.Log(_warnedAddressUnknown ? LogLevel.Trace : LogLevel.Error, "Can't get Host, as Address object is null");
                        _warnedAddressUnknown = true;
                    }
                }
                return _host;
            }
        }

        private static DynamicMethodUtils.SafeGetterDelegate<int, EndPoint> _portDnsGetter;
        public int Port
        {
            get
            {
                if (_port == null)
                {
                    if (AddressObject == null)
                    {
                        Log.Log(_warnedAddressObjectIsNull ? LogLevel.Trace : LogLevel.Error, "Can't get Port, as Address object is null");
                        _warnedAddressObjectIsNull = true;
                        // A missing endpoint gives 0, and 0 is not cached.
                        return 0;
                    }
                    var ipEndpoint = (AddressObject as IPEndPoint);
                    if (ipEndpoint != null)
                        _port = ipEndpoint.Port;
                    else if (AddressObject.GetType().FullName == "System.Net.DnsEndPoint")
                    {
                        DynamicMethodUtils.InitOnceGetterDelegate(ref _portDnsGetter, AddressObject, "Port");
                        // The Port of a DnsEndPoint is read through its own static reflected
                        // getter.
                        _port = _portDnsGetter.Call(AddressObject);
                    }
                    else
                    {
                        Log.Log(_warnedAddressUnknown ? LogLevel.Trace : LogLevel.Error, "Can't get Port, as Address object is null");
                        _warnedAddressUnknown = true;
                    }
                }
                // When the endpoint kind is unknown, _port is still null and this returns 0.
                return _port.GetValueOrDefault();
            }
        }
    }
}
