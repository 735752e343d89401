/*
 * Writes cookies and headers into an ASP.NET Core response that the agent holds only as `object`,
 * and counts the ADRUM_BT cookies already set on it. Every framework type it touches (the header
 * dictionary, StringValues, CookieOptions, DateTimeOffset) is reached through reflection-built
 * delegates kept in static fields. Cookie writes read the response's Cookies property and wrap it
 * as IResponseCookies. They then build a CookieOptions object from the RequestCookie's path,
 * secure flag and max age, and call Append or Delete on the wrapper. Header writes read the
 * Headers property and invoke the dictionary's Add with a StringValues built from the string. If
 * StringValues or CookieOptions cannot be built, a warning is logged and that write is skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using AlviRel.Agent.Interceptors.AspDotNetCore;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Delegates;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using JetBrains.Annotations;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    internal class AspDotNetCoreResponseReflector : IAspDotNetCoreResponseReflector, IHttpResponseReflector 
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ws.http.AspDotNetCoreResponseReflector");
        private static readonly RuntimeType _dateTimeOffsetType = new RuntimeType("System.DateTimeOffset");
        /// <summary>
        /// Nullable of DateTimeOffset, matching the parameter type that set_Expires is looked up
        /// with.
        /// </summary>
        private static readonly RuntimeType _nullableDateTimeOffsetType = new RuntimeType("System.Nullable", _dateTimeOffsetType);
        
        /// <summary>
        /// Wraps the raw cookies object in a reflector type supplied by
        /// AspDotNetCoreConfiguration.GetReflectorType, so the rest of the class can call it
        /// through IResponseCookies.
        /// </summary>
        private static readonly ReflectorActivator<object, IResponseCookies> _responseCookiesActivator = new(
            AspDotNetCoreConfiguration.GetReflectorType);
        
        /// <summary>
        /// The parameter types string and StringValues also serve as the generic arguments of the
        /// header dictionary type. Because this is Lazy, Type.GetType runs only on first use.
        /// </summary>
        private static readonly Lazy<Type[]> _responseHeadersAddParams = new(() =>
            new[] { typeof(string), Type.GetType("Microsoft.Extensions.Primitives.StringValues, Microsoft.Extensions.Primitives") });
        
        private static readonly Lazy<Type> _responseHeadersType = new(() =>
            typeof(IDictionary<,>).MakeGenericType(_responseHeadersAddParams.Value));
        
        /// <summary>
        /// Add is resolved on the constructed IDictionary&lt;string, StringValues&gt; interface
        /// type, not on the concrete headers class.
        /// </summary>
        private static readonly Lazy<TwoParameterInstanceMethod<object, string, object>> _responseHeadersAddDelegate = new(() => 
            new(_responseHeadersType.Value, "Add", typeof(string),
                new RuntimeType("Microsoft.Extensions.Primitives.StringValues, Microsoft.Extensions.Primitives")));
        
        /// <summary>
        /// Reads the property named "Cookies" from an object marked as IHttpResponse.
        /// </summary>
        private static readonly MarkedGetter<object, IHttpResponse> _getCookies = new("Cookies");
        
        // https://github.com/dotnet/aspnetcore/blob/5fce322d2c6a317fb4e711eb6fac5ea385ed39e1/src/Http/Http.Extensions/src/RequestDelegateFactory.cs#L1034
        private static readonly OneParameterConstructor<object, string> _stringValuesConstructorDelegate =
            new(new RuntimeType("Microsoft.Extensions.Primitives.StringValues, Microsoft.Extensions.Primitives"), typeof(string));
        
        // https://github.com/dotnet/aspnetcore/blob/4c067a194e52e832232c0c37fe8606b60a85d1cd/src/Http/Http/src/CookieOptions.cs#L12
        private static readonly ZeroParameterConstructor<object> _cookieOptionsConstructorDelegate = 
            new(RuntimeTypes.AspNetCore.CookieOptions);
        
        /// <summary>
        /// One runtime target shared by the Path, Secure and Expires setter delegates below.
        /// </summary>
        private static readonly RuntimeTarget _cookieOptionsRuntimeTarget = new RuntimeTarget(RuntimeTypes.AspNetCore.CookieOptions);
        
        private static readonly OneParameterInstanceMethod<object, string> _cookieOptionsSetPathDelegate = new(_cookieOptionsRuntimeTarget, "set_Path", typeof(string));
        private static readonly OneParameterInstanceMethod<object, bool> _cookieOptionsSetSecureDelegate = new(_cookieOptionsRuntimeTarget, "set_Secure", typeof(bool));
        private static readonly OneParameterInstanceMethod<object, object> _cookieOptionsSetExpiresDelegate = new(_cookieOptionsRuntimeTarget, "set_Expires", _nullableDateTimeOffsetType);
        
        /// <summary>
        /// Turns the computed expiry DateTime into a DateTimeOffset instance for set_Expires.
        /// </summary>
        private static readonly OneParameterConstructor<object, DateTime> _dateTimeOffsetConstructorDelegate = new(_dateTimeOffsetType, typeof(DateTime));

        private static readonly MarkedGetter<IEnumerable, IHttpResponse> _getHeaders = new("Headers");

        public void deleteCookie(object response, RequestCookie cookie)
        {
            // The wrapper is checked before use, so a missing Cookies collection means no delete
            // is written.
            var responseCookies = getCookiesFromResponse(response);
            if (responseCookies is not null)
            {
                WriteDeletedCookie(responseCookies, cookie);
            }
        }

        public void addCookie(object response, RequestCookie cookie)
        {
            var responseCookies = getCookiesFromResponse(response);
            if (responseCookies is not null)
            {
                WriteAddedCookie(responseCookies, cookie);
            }
        }
        
        /// <summary>
        /// Appends a response header to the response.
        /// </summary>
        /// <param name="response">The response object.</param>
        /// <param name="name">Property name of the added header.</param>
        /// <param name="value">Property value of the added header.</param>
        public void addHeader(object response, [NotNull] string name, [NotNull] string value)
        {
            Log.Trace($"Adding header to response, name = {name}, value = {value}");
            var responseGetter = getHeadersFromResponse(response);
            // A null result means construction failed and a warning was already logged, so the
            // header is silently not added.
            var valueToAdd = ConstructStringValuesObject(value);

            if (valueToAdd is null)
            {
                return;
            }
            
            // Exceptions thrown by Add are not caught here and reach the caller.
            _responseHeadersAddDelegate.Value.Invoke(responseGetter, name, valueToAdd);
        }

        private void WriteDeletedCookie(IResponseCookies cookies, RequestCookie cookie)
        {
            // The same options built for Append are passed to Delete, so the deletion carries the
            // cookie's path, secure flag and expiry.
            var cookieOptions = ConstructCookieOptionsObject(cookie);
            if (cookieOptions is null)
            {
                return;
            }
            
            cookies.Delete(cookie.getName(), cookieOptions);
        }
        
        private void WriteAddedCookie(IResponseCookies cookies, RequestCookie cookie)
        {
            var cookieOptions = ConstructCookieOptionsObject(cookie);
            if (cookieOptions is null)
            {
                return;
            }
            
            cookies.Append(cookie.getName(), cookie.getValue(), cookieOptions);
        }


        /// <summary>
        /// Reads from the response the cookies that were stored previously.
        /// </summary>
        /// <param name="response">The response object.</param>
        /// <returns>new descriptor of the delegate that represents reading of the cookies from the response object.</returns>
        [NotNull]
        private IResponseCookies getCookiesFromResponse(object response)
        {
            // Marker.Mark tags the untyped response so the getter can read Cookies from it. The
            // activator then wraps the returned collection.
            var responseCookies = _getCookies.Invoke(Marker.Mark<IHttpResponse>(response));
            return _responseCookiesActivator.New(responseCookies).Wrapper;
        }
        
        [CanBeNull]
        private object ConstructStringValuesObject([CanBeNull] string headerValue)
        {
            try
            {
                // A null header value is passed straight to the constructor. Any exception it
                // throws is turned into a warning and a null result.
                return _stringValuesConstructorDelegate.Invoke(headerValue);
            }
            catch (Exception ex)
            {
                Log.Warn("StringValues constructor failed: " + ex);
            }
            return null;
        }
        
        [CanBeNull]
        private object ConstructCookieOptionsObject(RequestCookie requestCookie)
        {
            try
            {
                // The setter calls share this try block, so a failing setter also discards the
                // partly built options and returns null.
                var cookieOptions = _cookieOptionsConstructorDelegate.Invoke();
                SetOptionsInCookieOptions(cookieOptions, requestCookie);
                return cookieOptions;
            }
            catch (Exception ex)
            {
                Log.Warn("CookieOptions object constructor failed: " + ex);
            }

            return null;
        }
        
        private void SetOptionsInCookieOptions(object cookieOptions, RequestCookie requestCookie)
        {
            _cookieOptionsSetPathDelegate.Invoke(cookieOptions, requestCookie.getPath());
            // A null Secure flag becomes false.
            _cookieOptionsSetSecureDelegate.Invoke(cookieOptions, requestCookie.getSecure() ?? false);

            var maxAge = requestCookie.getMaxAge();
            // A max age of zero or less leaves Expires unset. For example, a max age of 3600 sets
            // Expires to the local time now plus one hour.
            if (maxAge > 0)
            {
                var dateNow = DateTime.Now;
                var expireDate = dateNow.AddSeconds(maxAge);
                var expireDateObject = _dateTimeOffsetConstructorDelegate.Invoke(expireDate);
                _cookieOptionsSetExpiresDelegate.Invoke(cookieOptions, expireDateObject);
            }
        }
        
        /// <summary>
        /// Reads the response headers from the response object.
        /// </summary>
        /// <param name="response">The response object.</param>
        /// <returns>new descriptor of the delegate that represents reading of the response headers from the response object</returns>
        [NotNull]
        private IEnumerable getHeadersFromResponse(object response)
        {
           return _getHeaders.Invoke(Marker.Mark<IHttpResponse>(response));
        }

        /// <summary>
        /// Counts distinct ADRUM_BT cookie names whose latest Set-Cookie header gives a non-empty
        /// value. Any failure is logged and gives 0.
        /// </summary>
        public int getNumberOfEumCookies(object response)
        {
            try
            {
                var headerGetter = getHeadersFromResponse(response);
                if (headerGetter is null) return 0;

                // Only Set-Cookie headers are read. A missing headers object or header list yields
                // 0.
                var headers = AspDotNetCoreRequestReflectorHelper.GetHeaderValues(headerGetter, "Set-Cookie");
                if (headers is null) return 0;

                var cookies = new LinkedList<string>();
                foreach (var header in headers)
                {
                    // Null entries and headers whose name does not start with ADRUM_BT are
                    // ignored.
                    if (header is null || !header.StartsWith("ADRUM_BT")) continue;

                    // header is in format ADRUM_BT[...];*[^=]\w"={EOF or *"PATH*"};"...expiration;etc"
                    // we do not want to count cookies that are set to be removed from the client side, by being made to expire
                    var endOfCookieValue = header.IndexOf("=");
                    // A header with no "=", or with "=" at position 0 or as its last character, is
                    // skipped and leaves the tally unchanged. For example, "ADRUM_BT1=abc; path=/"
                    // has "=" at index 9, and the character after it is 'a'.
                    if (endOfCookieValue > 0 && header.Length != endOfCookieValue + 1)
                    {
                        var name = header.Substring(0, endOfCookieValue);
                        // Removing the name before adding it again means each name is counted
                        // once, and the last header for that name decides. "ADRUM_BT1=abc"
                        // followed by "ADRUM_BT1=;expires=..." leaves it uncounted, because ';'
                        // right after '=' marks an empty value.
                        cookies.Remove(name);
                        if(header[endOfCookieValue + 1] != ';')
                            cookies.AddLast(name);
                    }
                }

                return cookies.Count;
            }
            catch (Exception e)
            {
                // Any exception while reading or parsing headers is logged, and the method falls
                // through to return 0.
                Log.Warn(e, "Error reading cookies from eum response");
            }

            return 0;
        }
    }
}
