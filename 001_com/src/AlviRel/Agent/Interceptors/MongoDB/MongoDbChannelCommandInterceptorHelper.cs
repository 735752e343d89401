/*
 * Helper for channel command calls. One argument is read as a database namespace for the database
 * name, another as a BSON command whose reflector supplies both the collection and the query type,
 * and the command object itself is wrapped as the request.
 */
using AlviRel.Agent.Interceptors.Reflectors;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    class MongoDbChannelCommandInterceptorHelper : AMongoDbChannelInterceptorHelper
    {
        private readonly MongoDatabaseNamespaceReflector _databaseNamespaceReflector;
        private readonly MongoBsonCommandReflector _mongobBsonCommandReflector;

        public MongoDbChannelCommandInterceptorHelper(int databaseNamespaceIndex, int bsonCommandIndex, string className, string methodName, object invokedObject,
            object[] paramValues)
            : base(className, methodName, invokedObject, paramValues)
        {
            // The caller picks the indexes, 0 and 1 for the older signatures and 2 and 3 for
            // v2.5.0; an array shorter than the larger index throws here.
            _databaseNamespaceReflector = new MongoDatabaseNamespaceReflector(paramValues[databaseNamespaceIndex]);
            _mongobBsonCommandReflector = new MongoBsonCommandReflector(paramValues[bsonCommandIndex]);
            RequestObjectExtension = new ObjectExtension(paramValues[bsonCommandIndex]);
        }

        protected override string DatabaseName => _databaseNamespaceReflector.DatabaseName;

        protected override string CollectionName => _mongobBsonCommandReflector.Collection;

        protected override string QueryType => _mongobBsonCommandReflector.Command;

        protected override ObjectExtension RequestObjectExtension { get; }
    }
}
