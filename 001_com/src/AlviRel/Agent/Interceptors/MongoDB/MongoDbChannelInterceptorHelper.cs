/*
 * Helper for generic channel calls: database and collection come from the namespace in argument 0,
 * the query type is the intercepted method name, and argument 1 is wrapped as the request.
 */
using AlviRel.Agent.Interceptors.Reflectors;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    class MongoDbChannelInterceptorHelper : AMongoDbChannelInterceptorHelper
    {
        private readonly MongoCollectionNamespaceReflector _collectionNamespaceReflector;

        public MongoDbChannelInterceptorHelper(string className, string methodName, object invokedObject, object[] paramValues)
            : base(className, methodName, invokedObject, paramValues)
        {
            _collectionNamespaceReflector = new MongoCollectionNamespaceReflector(paramValues[0]);
            QueryType = methodName;
            // Argument 1 is wrapped as given; a null argument later renders as "null".
            RequestObjectExtension = new ObjectExtension(paramValues[1]);
        }

        protected override string DatabaseName => _collectionNamespaceReflector.DatabaseName;

        protected override string CollectionName => _collectionNamespaceReflector.CollectionName;

        protected override string QueryType { get; }

        protected override ObjectExtension RequestObjectExtension { get; }
    }
}
