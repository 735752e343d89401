/*
 * Helper for channel inserts: database and collection come from the namespace in argument 0, the
 * query type is the intercepted method name, and the request is the batch exposed by the batchable
 * source in argument 4.
 */
using AlviRel.Agent.Interceptors.Reflectors;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    class MongoDbChannelInsertInterceptorHelper : AMongoDbChannelInterceptorHelper
    {
        private readonly MongoCollectionNamespaceReflector _collectionNamespaceReflector;
        private readonly MongoBatchableSourceReflector _mongobBatchableSourceReflector;
        private ObjectExtension _requestObjectExtension;

        public MongoDbChannelInsertInterceptorHelper(string className, string methodName, object invokedObject, object[] paramValues)
            : base(className, methodName, invokedObject, paramValues)
        {
            _collectionNamespaceReflector = new MongoCollectionNamespaceReflector(paramValues[0]);
            QueryType = methodName;
            _mongobBatchableSourceReflector = new MongoBatchableSourceReflector(paramValues[4]);
        }

        protected override string DatabaseName => _collectionNamespaceReflector.DatabaseName;

        protected override string CollectionName => _collectionNamespaceReflector.CollectionName;

        protected override string QueryType { get; }

        protected override ObjectExtension RequestObjectExtension
        {
            get
            {
                // Built on first use from the batch and then reused, so the batch is read only
                // when the request is first asked for, not in the constructor.
                return _requestObjectExtension ?? (_requestObjectExtension = new ObjectExtension(_mongobBatchableSourceReflector.Batch));

            }
        }
    }
}
