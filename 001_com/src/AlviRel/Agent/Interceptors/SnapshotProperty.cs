/*
 * Defines fixed human-readable labels as string constants for request properties: paths, raw URL,
 * query string, authentication and connection flags, byte counts, referrer, host address,
 * languages and content type. There is no logic, only names.
 */
namespace AlviRel.Agent.Interceptors
{
    internal class SnapshotProperty
    {
        public const string PhysicalApplicationPath = "Physical Application Path";
        public const string PhysicalPath = "Physical Path";
        public const string RawUrl = "Raw Url";
        public const string VirtualPath = "Virtual Path";

        // From the original list of data tags: HttpRequest.HttpMethod, HttpRequest.QueryString, etc.
        public const string IsAuthenticated = "Is Authenticated";
        public const string IsLocal = "Is Local";
        public const string IsSecureConnection = "Is Secure Connection";
        public const string Path = "Path";
        public const string QueryString = "Query String";
        public const string TotalBytes = "Total Bytes";
        public const string UrlReferrer = "Url Referrer";
        public const string UserHostAddress = "User Host Address";
        public const string UserLanguages = "User Languages";
        public const string ContentLength = "Content Length";
        public const string ContentType = "Content Type";
    }
}
