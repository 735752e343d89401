/*
 * Holds per-call data for MongoDB interception. It wraps the invoked channel object in a
 * MongoChannelReflector, builds a MongoDBExitCall from that reflector's host and port plus the
 * database name, and fills snapshot exit-call details. Subclasses supply the request object,
 * database, collection and query type.
 */
using System;
using System.Linq;
using System.Text;
using AlviRel.Agent.Interceptors.Reflectors;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    internal abstract class AMongoDbChannelInterceptorHelper
    {
        protected static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.tm.AMongoDbChannelInterceptorHelper");
        /// <summary>
        /// Static and shared by all helpers: the first masking failure is logged at Warn, and all
        /// later ones at Trace.
        /// </summary>
        private static bool _warnedAddBackendCallDetailsFailed;

        protected MongoChannelReflector ChannelReflector { get; }
        protected abstract ObjectExtension RequestObjectExtension { get; }
        protected abstract string DatabaseName { get; }
        protected abstract string CollectionName { get; }
        protected abstract string QueryType { get; }

        /// <summary>
        /// Only invokedObject is consumed here, to build the channel reflector.
        /// </summary>
        protected AMongoDbChannelInterceptorHelper(string className, string methodName,
            object invokedObject, object[] paramValues)
        {
            ChannelReflector = new MongoChannelReflector(invokedObject);
        }

        protected internal CurrentExitCall CreateCurrentExitCall(AFastTransactionExitPointInterceptor interceptor)
        {
            try
            {
                // The port is passed as a string; for example, a port of 27017 becomes "27017".
                // Failures are logged and yield null.
                return new MongoDBExitCall(interceptor, null, ChannelReflector.Host, ChannelReflector.Port.ToString(), DatabaseName, null);
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "Error in constructing MongoDBExitCall");
            }

            return null;
        }

        protected internal virtual void AddBackendCallDetailsForSnapshot(SnapshotExitCall exitCallDetail)
        {
            var detailString = new StringBuilder();
            // For example, QueryType "find" and CollectionName "users" give "find : users".
            detailString.Append(QueryType + " : " + CollectionName);
            // Starts empty and is filled in place through setValue, so the properties array
            // already refers to it. If masking fails, it stays empty.
            var expression = new NameValuePair("Expression", string.Empty);
            var properties = new NameValuePair[]
            {
                new NameValuePair("Query Type", QueryType),
                expression
            };

            try
            {
                // When masking throws, the detail string is left without its " Expression:"
                // suffix.
                var maskedExpression = DbCommandMaskerExtension.MaskStringThroughBinaryIfNeeded(RequestObjectExtension);
                expression.setValue(maskedExpression);
                detailString.AppendFormat(" Expression:{0}", maskedExpression);
            }
            catch (Exception e)
            {
                Log.Log(_warnedAddBackendCallDetailsFailed ? AlviRel.Log.LogLevel.Trace : AlviRel.Log.LogLevel.Warn, e,
                    "Adding backend call details in snapshot failed for MONGODB command.");
                _warnedAddBackendCallDetailsFailed = true;
            }

            // Detail string and properties are set even when masking failed.
            exitCallDetail.setDetailString(detailString.ToString());
            exitCallDetail.setProperties(properties);
        }
    }
}
