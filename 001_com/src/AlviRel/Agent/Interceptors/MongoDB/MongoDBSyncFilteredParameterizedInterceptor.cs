/*
 * Exit interceptor for filtered synchronous MongoDB operations that take both a filter and an
 * action, such as an update. It builds snapshot details from the method and collection name plus
 * two masked values. The query comes from the first argument and the action from the second. Each
 * value is stored both in its own property and in the detail string. Failures are throttled
 * through the inherited AddBackendCallDetailsFailed flag: warn once, then trace until a success.
 */
using System;
using System.Text;
using AlviRel.Agent.Interceptors.Reflectors;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    internal class MongoDBSyncFilteredParameterizedInterceptor : AMongoDBInterceptor
    {

        public override string getName()
        {
            return "MongoDB Sync Filtered Parameterized";
        }

        public override int getInterceptorId()
        {
            return com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry
                .getInterceptorId(com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.Id.
                    MongoDBSyncFilteredParameterizedInterceptor);
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall,
            object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException,
            object returnValue, SnapshotExitCall exitCallDetail)
        {

            StringBuilder sb = new StringBuilder();
            Mongo10CollectionReflector reflector = GetReflector(invokedObject);
            sb.Append(methodName + " : " + reflector.CollectionName);
            NameValuePair queryKey =
                new NameValuePair("Query Expression", "");
            // Filled in the try block together with queryKey; both stay empty if any step there
            // throws.
            NameValuePair actionKey =
                new NameValuePair("Action Expression", "");
            NameValuePair[] props = {
                new NameValuePair("Query Type", methodName), new NameValuePair("Statement Type", "String"),
                queryKey, actionKey
            };
            try
            {
                object query = paramValues[0];
                // Both arguments are read before either value is set, so a call with fewer than
                // two parameters throws here. The exception is caught, and both expressions are
                // left empty.
                object action = paramValues[1];

                // Each null argument becomes an empty string; non-null ones are masked from their
                // ToString output.
                string maskedQuery = query != null ? query.ToString().MaskMongoDbCommandJsonIfNeeded() : string.Empty;
                string maskedAction = action != null ? action.ToString().MaskMongoDbCommandJsonIfNeeded() : string.Empty;

                queryKey.setValue(maskedQuery);
                actionKey.setValue(maskedAction);
                // For example, masked query Q and action A append "Query: Q Action: A".
                sb.AppendFormat("Query: {0} Action: {1}", maskedQuery, maskedAction);
                AddBackendCallDetailsFailed = false;
            }
            catch (Exception e)
            {
                // The first failure in a row warns; later ones log at trace until a success clears
                // the flag.
                if (!AddBackendCallDetailsFailed)
                {
                    Log.Warn(e,
                        "Adding backend call details in snapshot failed for MONGODB command.");
                    AddBackendCallDetailsFailed = true;
                }
                else
                {
                    Log.Trace(e,
                        "Adding backend call details in snapshot failed for MONGODB command.");
                }
            }

            // Always set, even after a failure, so the snapshot keeps the method, the collection
            // and whatever values were filled.
            exitCallDetail.setDetailString(sb.ToString());
            exitCallDetail.setProperties(props);
        }
    }
}
