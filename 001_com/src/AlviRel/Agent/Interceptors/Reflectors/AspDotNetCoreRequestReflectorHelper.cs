/*
 * Reads ASP.NET Core request data through reflection: cookies, headers, query and form values,
 * session strings, and whether request services already exist on an HttpContext. The callers pass
 * objects typed only as IEnumerable or object. The static fields bind accessors once, by member
 * name ("Keys", "ContainsKey", "get_Item"), either to runtime targets built from type descriptions
 * or to marker interfaces applied with TypeUtils.Marker.Mark. Single-key lookups call ContainsKey
 * before get_Item and return null for an absent key. GetParameters fills one map from the query,
 * then the form, then the cookies, in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AlviRel.Common.Utilities.TypeUtils;
using TypeUtils = AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.Delegates;
using AlviRel.Agent.Interceptors.AspDotNetCore;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.collections;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    /// <summary>
    /// AspDotNetCore helpers for reading request data through reflection.
    /// </summary>
    internal static partial class AspDotNetCoreRequestReflectorHelper
    {
        /// <summary>
        /// These are member names resolved by reflection. "get_Item" is the name C# gives an
        /// indexer's getter, so a lookup through it reads collection[key].
        /// </summary>
        private const string KeysProperty = "Keys";
        private const string ContainsKeyMethodName = "ContainsKey";
        private const string GetItemMethodName = "get_Item";

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ws.http.AspDotNetCoreRequestReflectorHelper");
        
        /// <summary>
        /// The cookie accessors are bound through the IRequestCookieCollection marker rather than a
        /// runtime target, so GetCookieValue and GetCookieKeys must wrap their IEnumerable argument
        /// with Marker.Mark before invoking them.
        /// </summary>
        private static readonly MarkedOneParameterInstanceMethod<string, IRequestCookieCollection, IEnumerable, string> _getItemFromCookieCollection =
            new MarkedOneParameterInstanceMethod<string, IRequestCookieCollection, IEnumerable, string>(GetItemMethodName);

        private static readonly MarkedOneParameterInstanceMethod<bool, IRequestCookieCollection, IEnumerable, string> _containsKeyInCookieCollection =
            new MarkedOneParameterInstanceMethod<bool, IRequestCookieCollection, IEnumerable, string>(ContainsKeyMethodName);

        private static readonly MarkedGetter<ICollection<string>, IRequestCookieCollection, IEnumerable> _getKeysFromCookieCollection =
            new MarkedGetter<ICollection<string>, IRequestCookieCollection, IEnumerable>(KeysProperty);

        /// <summary>
        /// The header collection is matched by its dictionary shape, IDictionary&lt;string,
        /// StringValues&gt;, and the Keys, ContainsKey and get_Item accessors below all share the
        /// target built from it.
        /// </summary>
        private static readonly RuntimeType HeaderDictionaryBaseType =
            new RuntimeType(Libraries.Collections.IDictionary, typeof(string), RuntimeTypes.Extensions.StringValues);

        private static readonly RuntimeTarget HeaderDictionaryRuntimeTarget = new RuntimeTarget(HeaderDictionaryBaseType);

        private static readonly SafeGetter<IList<string>, IEnumerable> _getPropHeaderNames =
            new SafeGetter<IList<string>, IEnumerable>(HeaderDictionaryRuntimeTarget, KeysProperty);

        /// <summary>
        /// Passing typeof(string) selects the indexer overload that takes a string key. The
        /// StringValues result is read as an IList&lt;string&gt;.
        /// </summary>
        private static readonly OneParameterInstanceMethod<IList<string>, IEnumerable, string> _getItemFromHeaderDictionary =
            new OneParameterInstanceMethod<IList<string>, IEnumerable, string>(HeaderDictionaryRuntimeTarget, GetItemMethodName, typeof(string));

        private static readonly OneParameterInstanceMethod<bool, IEnumerable, string> _containsKeyInHeaderDictionary =
            new OneParameterInstanceMethod<bool, IEnumerable, string>(HeaderDictionaryRuntimeTarget, ContainsKeyMethodName, typeof(string));

        /// <summary>
        /// The query accessors are bound to the IQueryCollection runtime target, and the form
        /// accessors further down to IFormCollection, each with the same three member names.
        /// </summary>
        private static readonly OneParameterInstanceMethod<IList<string>, IEnumerable, string> _getItemFromQueryCollection =
            new OneParameterInstanceMethod<IList<string>, IEnumerable, string>(RuntimeTargets.AspNetCore.IQueryCollection, GetItemMethodName, typeof(string));

        private static readonly OneParameterInstanceMethod<bool, IEnumerable, string> _containsKeyInQueryCollection =
            new OneParameterInstanceMethod<bool, IEnumerable, string>(RuntimeTargets.AspNetCore.IQueryCollection, ContainsKeyMethodName, typeof(string));

        private static readonly SafeGetter<ICollection<string>> _getKeysFromQueryCollection =
            new SafeGetter<ICollection<string>>(RuntimeTargets.AspNetCore.IQueryCollection, KeysProperty);

        private static readonly OneParameterInstanceMethod<IList<string>, IEnumerable, string> _getItemFromFormCollection =
            new OneParameterInstanceMethod<IList<string>, IEnumerable, string>(RuntimeTargets.AspNetCore.IFormCollection, GetItemMethodName, typeof(string));

        private static readonly OneParameterInstanceMethod<bool, IEnumerable, string> _containsKeyInFormCollection =
            new OneParameterInstanceMethod<bool, IEnumerable, string>(RuntimeTargets.AspNetCore.IFormCollection, ContainsKeyMethodName, typeof(string));

        private static readonly SafeGetter<ICollection<string>> _getKeysFromFormCollection =
            new SafeGetter<ICollection<string>>(RuntimeTargets.AspNetCore.IFormCollection, KeysProperty);

        /// <summary>
        /// GetString is a static extension method on SessionExtensions, so the session object is
        /// passed as the first argument alongside the key. The parameter types fix the overload as
        /// (ISession, string).
        /// </summary>
        private static readonly TwoParameterStaticMethod<string, object, string> _getSessionValueString =
            new TwoParameterStaticMethod<string, object, string>(RuntimeTypes.AspNetCore.SessionExtensions,
                                                                 methodName: "GetString",
                                                                 paramTypes: new[] { RuntimeTypes.AspNetCore.ISession, typeof(string) });

        /// <summary>
        /// This getter is the first step of the chain HttpContext.Features, then the
        /// IServiceProvidersFeature entry, then its RequestServices, which
        /// RequestServicesAlreadyInitializedInHttpContext walks.
        /// </summary>
        private static readonly SafeGetter<object> _getHttpContextFeatures =
            new SafeGetter<object>(RuntimeTargets.AspNetCore.HttpContext, "Features");

        private static readonly SafeGetter<object> _getRequestServicesFromFeature =
            new SafeGetter<object>(new RuntimeTarget(RuntimeTypes.AspNetCore.IServiceProvidersFeature), "RequestServices");

        /// <summary>
        /// The RuntimeTarget attribute maps this interface onto KeyValuePair&lt;string,
        /// StringValues&gt;, so its Key and Value can be read from each item of a query or form
        /// collection by the marked getters below.
        /// </summary>
        [NugetPackage("Microsoft.Extensions.Primitives")]
        [RuntimeTarget("System.Collections.Generic.KeyValuePair<System.String, [Microsoft.Extensions.Primitives.StringValues, Microsoft.Extensions.Primitives]>")]
        private interface IKeyValuePairOfStringToStringValues
        {
            string Key { get; }

            IList<string> Value { get; }
        }

        /// <summary>
        /// Marks a query or form collection, an IEnumerable of KeyValuePair&lt;string, StringValues&gt;
        /// whose items are read through IKeyValuePairOfStringToStringValues.
        /// </summary>
        private interface IEnumerableOfKeyValuePairOfStringToStringValues
        {
        }

        private static readonly RuntimeType KeyValueStringValuesPairType =
            new RuntimeType(Libraries.Collections.KeyValuePair, typeof(string), RuntimeTypes.Extensions.StringValues);

        private static readonly RuntimeTarget KeyValueStringValuesPairTarget = new RuntimeTarget(KeyValueStringValuesPairType);

        private static readonly MarkedGetter<string, IKeyValuePairOfStringToStringValues> _getKeyFromKeyValuePair =
            new MarkedGetter<string, IKeyValuePairOfStringToStringValues>("Key");

        private static readonly MarkedGetter<IList<string>, IKeyValuePairOfStringToStringValues> _getValueFromKeyValuePair =
            new MarkedGetter<IList<string>, IKeyValuePairOfStringToStringValues>("Value");

        /// <summary>
        /// This is the feature collection's indexer taking a Type, so it reads
        /// features[serviceProvidersType] in GetServiceProvidersFeature.
        /// </summary>
        private static readonly OneParameterInstanceMethod<object, object, Type> _featureCollectionGetServiceProvidersFeature =
            new OneParameterInstanceMethod<object, object, Type>(RuntimeTargets.AspNetCore.IFeatureCollection, GetItemMethodName, typeof(Type));

        // Combines path and pathBase. Ensures there is not a trailing slash.
        public static string CombinePathWithPathBase(string pathBase, string path)
        {
            // A null part counts as empty. For example, "/app" + "/orders/" gives "/app/orders",
            // and null + null gives "".
            var concatPath = (pathBase ?? string.Empty) + (path ?? string.Empty);
            // A lone "/" stays as is because its length is 1. TrimEnd removes every trailing
            // slash, so "/" + "/" (length 2) becomes "".
            return concatPath.Length > 1 ? concatPath.TrimEnd('/') : concatPath;
        }

        // <summary>
        // Gets a cookie value from an IRequestCookieCollection.    
        // </summary>
        public static string GetCookieValue(IEnumerable cookieCollection, string cookieName)
        {
            var markedCookieCollection = TypeUtils.Marker.Mark<IRequestCookieCollection, IEnumerable>(cookieCollection);
            // The key is checked first, so an absent cookie yields null and the indexer is invoked
            // only for names the collection contains.
            return _containsKeyInCookieCollection.Invoke(markedCookieCollection, cookieName) ?
                _getItemFromCookieCollection.Invoke(markedCookieCollection, cookieName) :
                null;
        }

        // <summary>
        // Gets the keys in an IRequestCookieCollection.
        // </summary>
        public static ICollection<string> GetCookieKeys(IEnumerable cookieCollection)
        {
            return _getKeysFromCookieCollection.Invoke(TypeUtils.Marker.Mark<IRequestCookieCollection, IEnumerable>(cookieCollection));
        }

        // <summary>
        // Gets the header names from an IHeaderDictionary as a list.
        // </summary>
        public static IList<string> GetHeaderNames(IEnumerable headers) 
        {
            // When Keys cannot be read, the result is null, which callers can tell apart from an
            // empty list.
            var headerKeys = _getPropHeaderNames.Invoke(headers);

            if (headerKeys != null) 
            {
                var headerNames = new List<string>();
                foreach (var key in headerKeys) 
                {
                    // Null or empty header names are dropped, so the returned list can be shorter
                    // than the Keys collection.
                    if (!string.IsNullOrEmpty(key)) 
                    {
                        headerNames.Add(key);
                    }
                }
                return headerNames;
            }
            return null;
        }

        // <summary>
        // Gets the value(s) for a header as a list.
        // </summary>
        public static IList<string> GetHeaderValues(IEnumerable headers, string headerName) 
        {
            // A missing header returns null rather than an empty list, and get_Item runs only when
            // ContainsKey reports the name.
            return _containsKeyInHeaderDictionary.Invoke(headers, headerName) ?
                _getItemFromHeaderDictionary.Invoke(headers, headerName) :
                null;
        }

        // <summary>
        // Gets the value(s) for a query parameter as a list.  
        // </summary>
        public static IList<string> GetQueryParameterValues(IEnumerable queryCollection, string name)
        {
            // The query string uses the same pattern: null for a name not present, otherwise its
            // values as a list.
            return _containsKeyInQueryCollection.Invoke(queryCollection, name) ?
                _getItemFromQueryCollection.Invoke(queryCollection, name) :
                null;
        }

        // <summary>
        // Gets the query keys as a collection from an IQueryCollection object.  
        // </summary>
        public static ICollection<string> GetQueryKeys(IEnumerable queryCollection) 
        {
            return _getKeysFromQueryCollection.Invoke(queryCollection);
        }

        // <summary>
        // Gets the form value(s) as a list for a given form parameter name.  
        // </summary>
        public static IList<string> GetFormValues(IEnumerable formCollection, string name)
        {
            // A form field absent from the collection gives null.
            return _containsKeyInFormCollection.Invoke(formCollection, name) ?
                _getItemFromFormCollection.Invoke(formCollection, name) :
                null;
        }

        // <summary>
        // Gets the form collection data as a name, value map.  
        // </summary>
        public static ADMap<string, string> GetFormData(IEnumerable formCollection)
        {
#pragma warning disable CS0618 // Type or member is obsolete
            var formMap = new ADHashMap<string, string>();
#pragma warning restore CS0618 // Type or member is obsolete
            // Each form field becomes one string entry, via ToString on the values object read
            // from the pair. Entries with null or empty keys are skipped.
            AddKeyValuePairsToMap(formMap, TypeUtils.Marker.Mark<IEnumerableOfKeyValuePairOfStringToStringValues, IEnumerable>(formCollection));
            return formMap;
        }

        // <summary>
        // Gets the form keys as a collection from the form collection.  
        // </summary>
        public static ICollection<string> GetFormKeys(object formCollection)
        {
            return _getKeysFromFormCollection.Invoke(formCollection);
        }

        // <summary>
        // Gets the parameter map by combining the query, form and cookie parameters.  
        // </summary>
        public static ADMap<string, string[]> GetParameters(IEnumerable queryCollection, IEnumerable formCollection, IEnumerable<KeyValuePair<string, string>> cookieCollection)
        {
            var paramMap = new ADHashMap<string, string[]>();
            // The query entries go in first, then the form entries, through the same helper. Pairs
            // with an empty key or null values are skipped.
            AddKeyValuePairsToParamMap(paramMap, TypeUtils.Marker.Mark<IEnumerableOfKeyValuePairOfStringToStringValues, IEnumerable>(queryCollection));
            AddKeyValuePairsToParamMap(paramMap, TypeUtils.Marker.Mark<IEnumerableOfKeyValuePairOfStringToStringValues, IEnumerable>(formCollection));
            // Cookies are put last, each value wrapped in a one-element array so that it has the
            // same string[] shape as the query and form values.
            foreach (var cookie in cookieCollection)
            {
                paramMap.put(cookie.Key, new string[] { cookie.Value });
            }
            return paramMap;
        }

        // <summary>
        // Gets the value associated with a session key as a string.  
        // </summary>
        public static string GetSessionValue(object session, string sessionKey)
        {
            // A null session returns null without any reflective call.
            if (session != null)
            {
                return _getSessionValueString.Invoke(session, sessionKey);
            }
            return null;
        }
        
        /// <summary>
        /// Asp Net Core libraries create new RequestService if any exists and IServiceProviderFactory is set.
        /// However this will not happen if the request service has already been initialized. For instance,
        /// if this call is made from ConfigureServices override in Startup.
        /// </summary>
        public static bool RequestServicesAlreadyInitializedInHttpContext(object httpContext)
        {
            try
            {
                // The Features collection is null-checked before the feature lookup, so a context
                // without features gives false.
                var features = _getHttpContextFeatures.Invoke(httpContext);
                if (features == null)
                {
                    return false;
                }

                // Null here covers both an IServiceProvidersFeature type that could not be
                // resolved and a collection with no entry for it.
                var serviceProvidersFeature = GetServiceProvidersFeature(features);
                if (serviceProvidersFeature == null)
                {
                    return false;
                }

                var requestServices = _getRequestServicesFromFeature.Invoke(serviceProvidersFeature);
                // The result is true only when RequestServices is already set on the feature.
                return requestServices != null;
            }
            catch (Exception ex)
            {
                // Any exception along the chain is logged as a warning, and the method falls
                // through to return false.
                Log.Warn("Exception occured in RequestServicesAlreadyInitializedInHttpContext method: " + ex);
            }
            return false;
        }

        // <summary>
        // Puts key, value pairs into a parameter map by splitting the value StringValue and converting
        // them to a string[]. Ignores the null/empty key or value cases.
        // </summary>
        private static void AddKeyValuePairsToParamMap(ADMap<string, string[]> paramMap, TypeUtils.Marker<IEnumerableOfKeyValuePairOfStringToStringValues, IEnumerable> collection)
        {
            // The marker's Value is the wrapped collection. When it is null, the map is left
            // unchanged.
            if (collection.Value == null)
            {
                return;
            }

            foreach (var item in collection.Value)
            {
                // Each item is marked as a KeyValuePair<string, StringValues> so the marked Key
                // and Value getters can read it.
                var markedItem = TypeUtils.Marker.Mark<IKeyValuePairOfStringToStringValues>(item);

                var key = _getKeyFromKeyValuePair.Invoke(markedItem);
                var stringValues = _getValueFromKeyValuePair.Invoke(markedItem);

                // A pair is added only when it has a non-empty key and non-null values. For
                // example, ("id", ["1","2"]) becomes id → {"1","2"}, and ("", ["x"]) is ignored.
                if (!string.IsNullOrEmpty(key) && stringValues != null)
                {
                    paramMap.put(key, stringValues.ToArray());
                }
            }
        }
        
        // <summary>
        // Puts String Value KeyValuePairs into a provided Name Value Map.  Ignores the null/empty key or 
        // value cases.
        // </summary>
        private static void AddKeyValuePairsToMap(ADMap<string, string> map, TypeUtils.Marker<IEnumerableOfKeyValuePairOfStringToStringValues, IEnumerable> collection)
        {
            if (collection.Value == null)
            {
                return;
            }

            foreach (var item in collection.Value)
            {
                var markedItem = TypeUtils.Marker.Mark<IKeyValuePairOfStringToStringValues>(item);

                var key = _getKeyFromKeyValuePair.Invoke(markedItem);
                var stringValues = _getValueFromKeyValuePair.Invoke(markedItem);

                // Unlike AddKeyValuePairsToParamMap, this keeps a key whose values are null and
                // stores a null value for it. Only null or empty keys are skipped.
                if (!string.IsNullOrEmpty(key))
                {
                    map.put(key, stringValues != null ? stringValues.ToString() : null);
                }
            }
        }

        private static object GetServiceProvidersFeature(object features)
        {
            // The feature type is resolved at runtime. If it cannot be resolved, the lookup is
            // skipped and null is returned.
            var serviceProvidersType = RuntimeTypes.AspNetCore.IServiceProvidersFeature.GetOrResolveType();
            if (serviceProvidersType == null)
            {
                return null;
            }

            return _featureCollectionGetServiceProvidersFeature.Invoke(features, serviceProvidersType);
        }
    }
}
