/*
 * Describes Cosmos DB calls for the async exit pipeline. It wraps the first intercepted argument
 * as a document service request and reads the resource type, operation type, database and
 * collection from it. For query-like operations it also reads the query string. These values
 * become a detail string, two snapshot properties, the database as continuation details, and the
 * call's return value as both correlation object and async result.
 */
namespace AlviRel.Agent.Interceptors.CosmosDb
{
    using System;
    using System.Collections.Generic;

    using AlviRel.Agent.Interceptors.CosmosDb.Reflectors;
    using AlviRel.Common.Detection;
    using AlviRel.Common.Utilities.Reflection;

    public class CosmosDbExitCollector : IAsyncExitCollector
    {
        private static readonly ReflectorActivator<object, IDocumentServiceRequest>
            _documentServiceRequestActivator = new ReflectorActivator<object, IDocumentServiceRequest>();

        public IAsyncExitInfo Collect(IMethodContext methodContext)
        {
            // The request is taken from parameter 0. A null Wrapper makes every field below null.
            var request = _documentServiceRequestActivator.New(methodContext.GetParameterValue(0));

            var operationType = request.Wrapper?.OperationType?.ToString();

            string queryString = null; 
            // The comparison ignores case and covers three operation names. A null operationType
            // compares unequal to all of them, so no query string is read.
            if (String.Compare(operationType, "query", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(operationType, "sqlquery", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(operationType, "executejavascript", StringComparison.OrdinalIgnoreCase) == 0)
            {
                queryString = request.Wrapper?.GetQueryString();
            }

            return new AsyncExitInfo(
                methodContext.ReturnValue,
                request.Wrapper?.ResourceType?.ToString(),
                request.Wrapper?.OperationType?.ToString(),
                request.Wrapper?.DatabaseName,
                request.Wrapper?.CollectionName,
                queryString);
        }

        /// <summary>
        /// Immutable description built once in the constructor.
        /// </summary>
        private class AsyncExitInfo : IAsyncExitInfo
        {
            private readonly String _queryType;
            private readonly String _expression;
            public AsyncExitInfo(
                object task, 
                string resourceType, 
                string operationType, 
                string databaseName, 
                string collectionName = null, 
                string queryString = null)
            {
                // A missing operation type becomes an empty string, so the details string then
                // starts with ":".
                this._queryType = operationType ?? String.Empty;

                // Example: resource "Document", database "db1" and collection "c1" give "Document,
                // Database:db1, Collection:c1". With operation "Query", DetailsString becomes
                // "Query:Document, Database:db1, Collection:c1". Empty or null parts are left out.
                var expressionBuilder = new System.Text.StringBuilder();
                expressionBuilder.Append(resourceType ?? String.Empty);
                if (!String.IsNullOrEmpty(databaseName))
                {
                    expressionBuilder.Append(", Database:" + databaseName);
                }
                if (!String.IsNullOrEmpty(collectionName))
                {
                    expressionBuilder.Append(", Collection:" + collectionName);
                }

                if (!String.IsNullOrEmpty(queryString))
                {
                    expressionBuilder.Append(", QueryString:" + queryString);
                }

                this._expression = expressionBuilder.ToString();

                this.DetailsString = this._queryType + ":" + this._expression;
                this.ContinuationDetails = databaseName;
                // The intercepted call's return value serves both for correlation and for checking
                // completion.
                this.CorrelationObject = this.AsyncResult = task;
            }

            public String DetailsString { get; }

            public void AddProperties(IDictionary<SnapshotProperty, string> properties)
            {
                // Existing entries for these two keys are overwritten, not duplicated.
                properties[SnapshotProperty.DataBaseQueryType] = _queryType;
                properties[SnapshotProperty.DataBaseExpression] = _expression;
            }

            public String ContinuationDetails { get; }

            public Object CorrelationObject { get; }
            public object AsyncResult { get; }
        }
    }
}
