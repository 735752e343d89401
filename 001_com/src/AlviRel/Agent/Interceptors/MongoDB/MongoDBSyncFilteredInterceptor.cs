/*
 * Exit interceptor for filtered synchronous MongoDB operations. Its only work is building the
 * snapshot detail for a call. The detail shows the method and collection name plus the masked
 * query from the first argument. The properties list the query type, a fixed statement type and
 * the query expression. The inherited AddBackendCallDetailsFailed flag throttles logging: the
 * first failure warns, repeats log at trace, and a success re-arms the warning.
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
    internal class MongoDBSyncFilteredInterceptor : AMongoDBInterceptor
    {

        public override string getName()
        {
            return "MongoDB Sync Filtered";
        }

        public override int getInterceptorId()
        {
            return com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry
                .getInterceptorId(com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.Id.
                    MongoDBSyncFilteredInterceptor);
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall,
            object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException,
            object returnValue, SnapshotExitCall exitCallDetail)
        {

            StringBuilder sb = new StringBuilder();
            Mongo10CollectionReflector reflector = GetReflector(invokedObject);
            // For example, method Find on collection users gives "Find : users".
            sb.Append(methodName + " : " + reflector.CollectionName);
            // Held in a variable so the try block can fill it; props refers to this same object,
            // so setValue also updates the array entry. It stays empty if the try fails.
            NameValuePair queryKey =
                new NameValuePair("Query Expression", "");
            NameValuePair[] props = {
                new NameValuePair("Query Type", methodName), new NameValuePair("Statement Type", "String"),
                queryKey
            };
            try
            {
                object query = paramValues[0];
				// A null query yields an empty string; otherwise the query's ToString output is
				// masked before it is stored anywhere.
				string maskedQuery = query != null ? query.ToString().MaskMongoDbCommandJsonIfNeeded() : string.Empty;
                queryKey.setValue(maskedQuery);
                sb.AppendFormat("Query: {0}", maskedQuery);
                // Reset on success so the next failure is reported at warn level again.
                AddBackendCallDetailsFailed = false;
            }
            catch (Exception e)
            {
                // Only the first failure in a row warns; repeats go to trace, so a failing query
                // shape does not flood the log.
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

            // Set even after a failure, so the snapshot still carries the method, the collection
            // and an empty query expression.
            exitCallDetail.setDetailString(sb.ToString());
            exitCallDetail.setProperties(props);
        }
    }
}
