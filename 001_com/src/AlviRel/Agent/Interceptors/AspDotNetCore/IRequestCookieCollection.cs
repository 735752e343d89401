using System.Collections.Generic;

using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.AspDotNetCore
{
    /// <summary>
    /// The wrapper exposes only read operations on the cookie collection.
    /// </summary>
    [RuntimeTarget(
        "Microsoft.AspNetCore.Http.IRequestCookieCollection, Microsoft.AspNetCore.Http.Features",
        MinimumSupportedVersion = "2.0")]
    [NugetPackage(
        "Microsoft.AspNetCore.Http.Features", Versions = "2.0")]
    public interface IRequestCookieCollection
    {
        // only indexed get
        [IndexerProperty(typeof(string))]
        string this[string key]
        {
            // IndexerProperty marks this as the runtime type's indexer with a string key.
            get;
        }

        // <summary>
        // Gets the number of elements in the collection.
        // </summary>
        int Count { get; }

        // <summary>
        // Gets an System.Collections.Generic.ICollection`1 containing the keys of the System.Collections.Generic.IDictionary`2.
        // </summary>
        // Returns:
        // An System.Collections.Generic.ICollection`1 containing the keys of the object
        // that implements System.Collections.Generic.IDictionary`2.
        ICollection<string> Keys { get; }

        /// <summary>
        /// Use this to tell a missing cookie apart from one with an empty value.
        /// </summary>
        bool ContainsKey(string key);
    }
}
