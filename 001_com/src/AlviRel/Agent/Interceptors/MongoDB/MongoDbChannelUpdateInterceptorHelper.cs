/*
 * Helper for channel updates. The namespace in argument 0 gives database and collection, the
 * method name is the query type, argument 3 is the filter expression and argument 4 is the update.
 * Its snapshot override writes a detail string and three name-value properties, and a failure
 * while rendering either document still leaves the parts already written.
 */
using System;
using System.Text;
using AlviRel.Log;
using AlviRel.Agent.Interceptors.Reflectors;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    class MongoDbChannelUpdateInterceptorHelper : AMongoDbChannelInterceptorHelper
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.MongoDbChanelUpdateInterceptorHelper");

        /// <summary>
        /// Static and never cleared: the first rendering failure of any instance is a warning, and
        /// every later one is traced only.
        /// </summary>
        private static bool _warnedAddBackendCallDetailsFailed;
        private readonly MongoCollectionNamespaceReflector _collectionNamespaceReflector;
        private readonly ObjectExtension _updateObjectExtension;

        public MongoDbChannelUpdateInterceptorHelper(string className, string methodName, object invokedObject, object[] paramValues)
            : base(className, methodName, invokedObject, paramValues)
        {
            _collectionNamespaceReflector = new MongoCollectionNamespaceReflector(paramValues[0]);
            QueryType = methodName;
            RequestObjectExtension = new ObjectExtension(paramValues[3]);
            _updateObjectExtension = new ObjectExtension(paramValues[4]);
        }

        protected override string DatabaseName => _collectionNamespaceReflector.DatabaseName;

        protected override string CollectionName => _collectionNamespaceReflector.CollectionName;

        protected override string QueryType { get; }

        protected override ObjectExtension RequestObjectExtension { get; }

        protected internal override void AddBackendCallDetailsForSnapshot(SnapshotExitCall exitCallDetail)
        {
            var sb = new StringBuilder();
            // For example, method "UpdateAsync" on collection "orders" starts the detail as
            // "UpdateAsync : orders", to which " Expression:..." and " Update:..." are then
            // appended.
            sb.Append(QueryType + " : " + CollectionName);
            var exTypeNVP = new NameValuePair("Expression", string.Empty);
            var updateTypeNVP = new NameValuePair("Update", string.Empty);
            var args = new[]
            {
                new NameValuePair("Query Type", QueryType),
                exTypeNVP,
                updateTypeNVP
            };

            // The expression is rendered before the update, so a failure in the update keeps the
            // expression text already appended.
            try
            {
                var exValue = RequestObjectExtension.MaskStringThroughBinaryIfNeeded();
                exTypeNVP.setValue(exValue);
                sb.AppendFormat(" Expression:{0}", exValue);
                var updateValue = _updateObjectExtension.MaskStringThroughBinaryIfNeeded();
                updateTypeNVP.setValue(updateValue);
                sb.AppendFormat(" Update:{0}", updateValue);
            }
            catch (Exception ex)
            {
                Log.Log(_warnedAddBackendCallDetailsFailed ? LogLevel.Trace : LogLevel.Warn, ex,
                    "Adding backend call details in snapshot failed for MONGODB command.");
                _warnedAddBackendCallDetailsFailed = true;
            }

            // Detail and properties are set even after a failure.
            exitCallDetail.setDetailString(sb.ToString());
            exitCallDetail.setProperties(args);
        }
    }
}
