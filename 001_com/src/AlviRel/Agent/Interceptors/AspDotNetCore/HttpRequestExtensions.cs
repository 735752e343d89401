/*
 * Extension methods that expose an ASP.NET Core request's headers, query, form and full URI
 * through the IHttpRequest reflection interface. Collections come back as wrappers or lazily
 * transforming enumerables rather than copies. A null source collection yields null instead of an
 * empty result.
 */
using AlviRel.Common.Utilities.Reflectors;
using AlviRel.Common.Utilities.Transform;
using System;
using System.Collections.Generic;
using System.Text;

namespace AlviRel.Agent.Interceptors.AspDotNetCore
{
    internal static class HttpRequestExtensions
    {
        /// <summary>
        /// One shared reflector wraps the header collection of every request.
        /// </summary>
        private static DictionaryReflector<object,string, IEnumerable<string>> _headerDictionaryReflector =
            new DictionaryReflector<object, string, IEnumerable<string>>(true);

        /// <summary>
        /// Shared by all calls and passed by ref to the KeyValuePair transformer factory each time
        /// a query enumerable is built; the form accessor below is used the same way.
        /// </summary>
        private static KeyValuePairAccessor<object, string, object> _QueryCollectionPairAccessor;
        public static IReflectedDictionary<string, IEnumerable<string>> GetHeaders(this IHttpRequest request)
        {
            if (request.Headers == null) return null;

            return _headerDictionaryReflector.Wrap(request.Headers);
        }
        public static EnumerableTransformer<KeyValuePair<string,IEnumerable<string>>,object> GetQuery(this IHttpRequest request)
        {
            if (request.Query == null) return null;
            return new EnumerableTransformer<KeyValuePair<string,IEnumerable<string>>,object>(
                request.Query,Transforms.KeyValuePair<string,IEnumerable<string>>.Transformer<object,object>(ref _QueryCollectionPairAccessor));
        }
        private static KeyValuePairAccessor<object, string, object> _FormCollectionPairAccessor;
        public static EnumerableTransformer<KeyValuePair<string,IEnumerable<string>>,object> GetForm(this IHttpRequest request)
        {
            if (request.Form == null) return null;
            return new EnumerableTransformer<KeyValuePair<string,IEnumerable<string>>, object>(
                request.Form, Transforms.KeyValuePair<string, IEnumerable<string>>.Transformer<object, object>(ref _FormCollectionPairAccessor));        
        }
        public static string GetUri(this IHttpRequest request)
        {
            var scheme = request.Scheme ?? string.Empty;
            var host = request.HostValue ?? "UNKNOWN-HOST";
            var pathBase = request.PathBase ?? string.Empty;
            var path = request.Path ?? string.Empty;
            var queryString = request.QueryString ?? string.Empty;

            return new StringBuilder(scheme.Length + Uri.SchemeDelimiter.Length + host.Length + pathBase.Length +
                                     path.Length + queryString.Length)
                .Append(scheme).Append(Uri.SchemeDelimiter).Append(host).Append(pathBase).Append(path)
                .Append(queryString).ToString();
        }

    }
}
