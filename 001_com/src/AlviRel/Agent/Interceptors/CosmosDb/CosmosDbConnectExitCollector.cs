/*
 * Collects async exit details for the Cosmos DB connect call. The first argument's host becomes
 * both the details string and the continuation string. The call's return value serves as both the
 * correlation object and the async result.
 */
using System;
using System.Collections.Generic;
using AlviRel.Common.Detection;

namespace AlviRel.Agent.Interceptors.CosmosDb
{
    internal class CosmosDbConnectExitCollector : IAsyncExitCollector
    {
        public IAsyncExitInfo Collect(IMethodContext methodContext)
        {
            return new AsyncExitInfo(methodContext.GetParameterValue(0) as Uri, methodContext.ReturnValue);
        }

        private class AsyncExitInfo : IAsyncExitInfo
        {
            public AsyncExitInfo(Uri uri, object task)
            {
                // Null-conditional access leaves both strings null when the first argument is
                // missing or is not a Uri.
                ContinuationDetails = DetailsString = uri?.Host;
                CorrelationObject = AsyncResult = task;
            }

            public string DetailsString { get; }

            public void AddProperties(IDictionary<SnapshotProperty, string> properties)
            {
                // Do nothing here
            }

            public string ContinuationDetails { get; }
            public object CorrelationObject { get; }
            public object AsyncResult { get; }
        }
    }
}
