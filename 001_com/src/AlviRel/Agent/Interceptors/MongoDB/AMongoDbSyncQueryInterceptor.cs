/*
 * Base for sync query interceptors. It turns on environment drill-down for the reflector and fills
 * the snapshot exit-call detail with the query text, taken from the subclass's
 * GetQueryFromEnvironment, and with the name of the invoked object's collection.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System.Text;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    abstract class AMongoDbSyncQueryInterceptor : AMongoDBInterceptor
    {
        protected abstract string GetQueryFromEnvironment(object invokedObject, object[] paramValues);

        protected override bool ShouldDrillIntoEnvironment => true;

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            var nvp = new[]{ new NameValuePair("Statement Type", "Query"),
                new NameValuePair("Statement Type", "String")
            };

            var sb = new StringBuilder();
            try
            {
                // Both lookups run before anything is appended, so if either throws the detail
                // string stays empty; for example, query "{ age: 30 }" on collection "users" gives
                // "Query { age: 30 } in users".
                sb.AppendFormat("Query {0} in {1}", GetQueryFromEnvironment(invokedObject, paramValues),
                    GetCollectionFromEnvironment(invokedObject));
                AddBackendCallDetailsFailed = false;
            }
            catch (Exception e)
            {
                // Only the first failure after a success is a warning; repeats are traced.
                if (!AddBackendCallDetailsFailed)
                {
                    Log.Warn(e, "Adding backend call details in snapshot failed for MONGODB command.");
                    AddBackendCallDetailsFailed = true;
                }
                else
                {
                    Log.Trace(e, "Adding backend call details in snapshot failed for MONGODB command.");
                }
            }

            exitCallDetail.setDetailString(sb.ToString());
            exitCallDetail.setProperties(nvp);
        }

        private string GetCollectionFromEnvironment(object invokedObject)
        {
            // Reads invokedObject.Collection.Name by reflection and casts it to string.
            return (string)ReflectionUtility.invokeSimplePropertyOrFieldGetter(ReflectionUtility.invokeSimplePropertyOrFieldGetter(invokedObject, "Collection", false), "Name", false);
        }
    }
}
