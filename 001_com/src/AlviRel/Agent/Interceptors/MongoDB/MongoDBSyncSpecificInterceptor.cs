/*
 * Exit interceptor for specific synchronous MongoDB operations that take a document. The snapshot
 * detail holds the method and collection name plus the masked document from the second argument.
 * The properties carry only the query type and a fixed statement type, so the document appears in
 * the detail string alone. Failures are throttled through the inherited flag: warn once, then
 * trace until a success.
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
    internal class MongoDBSyncSpecificInterceptor : AMongoDBInterceptor
    {

        public override string getName()
        {
            return "MongoDB Sync Specific";
        }

        public override int getInterceptorId()
        {
            return com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry
                .getInterceptorId(com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.Id.
                    MongoDBSyncSpecificInterceptor);
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall,
            object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException,
            object returnValue, SnapshotExitCall exitCallDetail)
        {

            StringBuilder sb = new StringBuilder();
            Mongo10CollectionReflector reflector = GetReflector(invokedObject);
            sb.Append(methodName + " : " + reflector.CollectionName);
            NameValuePair[] props = {
                new NameValuePair("Query Type", methodName), new NameValuePair("Statement Type", "String")
            };
            try
            {
                // The document is the second parameter; a call with fewer than two parameters
                // throws here and is caught below.
                object document = paramValues[1];
                string maskedJson = document != null ? new ObjectExtension(document).MaskStringIfNeeded() : string.Empty;
                // Leading space separates it from the prefix; for example, method Insert on users
                // with masked document D gives "Insert : users Document: D".
                sb.AppendFormat(" {0}: {1}", "Document", maskedJson);
                AddBackendCallDetailsFailed = false;
            }
            catch (Exception e)
            {
                // Only the first failure in a row warns; repeats go to trace until a success
                // clears the flag.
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

            // Set even after a failure, leaving just the method and collection in the detail.
            exitCallDetail.setDetailString(sb.ToString());
            exitCallDetail.setProperties(props);
        }
    }
}
