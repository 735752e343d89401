/*
 * Query interceptor for general synchronous MongoDB queries. It supplies the query text to
 * AMongoDbSyncQueryInterceptor by reading a "Where" property or field from the invoked object. The
 * text is masked as a lambda expression.
 */
using System;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.reflect;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    internal class MongoDBSyncGeneralQueryInterceptor : AMongoDbSyncQueryInterceptor
    {
        public override string getName()
        {
            return "MongoDB Sync General Query";
        }

        public override int getInterceptorId()
        {
            return com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry
                .getInterceptorId(com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.Id.
                    MongoDBSyncGeneralQueryInterceptor);
        }

        protected override string GetQueryFromEnvironment(object invokedObject, object[] paramValues)
        {
            try
            {
                // Read by reflection, so invoked objects without a Where member yield null rather
                // than a compile-time error.
                object whereClause =
                    ReflectionUtility.invokeSimplePropertyOrFieldGetter(invokedObject, "Where", false);

                if (whereClause != null)
                {
                    // The Where value's ToString output is masked before it leaves this method.
                    return whereClause.ToString().MaskMongoDBCommandLambdaIfNeeded();
                }
            }
            catch (Exception e)
            {
                // Each failure is logged at warn, with no throttling flag, and the method then
                // returns null.
                Log.Warn("GetQueryFromEnvironment() failed: "+ e);
            }

            return null;
        }
    }
}
