/*
 * Adds a query-string lookup to document service requests, which here always returns null.
 */
namespace AlviRel.Agent.Interceptors.CosmosDb.Reflectors
{
    public static class DocumentServiceRequestExtensions
    {
        public static string GetQueryString(this IDocumentServiceRequest request)
        {
            return null;
        }
    }
}
