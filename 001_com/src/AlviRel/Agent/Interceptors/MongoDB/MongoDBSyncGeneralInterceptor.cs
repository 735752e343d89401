/*
 * Exit interceptor for general synchronous MongoDB operations. Its snapshot detail holds only the
 * method and collection name. The properties are the query type and a fixed statement type. No
 * call argument is read. Because nothing here can fail, the inherited failure flag is cleared on
 * every call.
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
    internal class MongoDBSyncGeneralInterceptor : AMongoDBInterceptor
    {

        public override string getName()
        {
            return "MongoDB Sync General";
        }

        public override int getInterceptorId()
        {
            return com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry
                .getInterceptorId(com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.Id.
                    MongoDBSyncGeneralInterceptor);
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall,
            object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException,
            object returnValue, SnapshotExitCall exitCallDetail)
        {

            StringBuilder sb = new StringBuilder();
            Mongo10CollectionReflector reflector = GetReflector(invokedObject);
            // For example, method Count on collection users gives "Count : users".
            sb.Append(methodName + " : " + reflector.CollectionName);
            NameValuePair[] props = {
                new NameValuePair("Query Type", methodName), new NameValuePair("Statement Type", "String")
            };

			// Cleared on every call, so a later failure in another interceptor sharing the flag
			// would warn again; no argument is read here.
			AddBackendCallDetailsFailed = false;

            exitCallDetail.setDetailString(sb.ToString());
            exitCallDetail.setProperties(props);
        }
    }
}
