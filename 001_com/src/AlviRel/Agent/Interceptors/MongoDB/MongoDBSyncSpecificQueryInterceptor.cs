/*
 * Query interceptor for specific synchronous MongoDB queries. It supplies the query text to
 * AMongoDbSyncQueryInterceptor from the "Arguments" list on the first parameter. The second
 * element of that list is masked as a lambda expression and returned.
 */
using System;
using System.Collections;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.reflect;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    internal class MongoDBSyncSpecificQueryInterceptor : AMongoDbSyncQueryInterceptor
    {
        public override string getName()
        {
            return "MongoDB Sync Specific Query";
        }

        public override int getInterceptorId()
        {
            return com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry
                .getInterceptorId(com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.Id.
                    MongoDBSyncSpecificQueryInterceptor);
        }

        protected override string GetQueryFromEnvironment(object invokedObject, object[] paramValues)
        {
            try
            {
                // A missing member, or a value that is not an IList, leaves arguments null and
                // leads to the null return below.
                IList arguments = 
                                ReflectionUtility.invokeSimplePropertyOrFieldGetter(paramValues[0], "Arguments", false)
                                as IList;
                if (arguments != null)
                {
                    // With fewer than two arguments an empty string is returned; a null second
                    // element throws, is caught, and gives null.
                    return arguments.Count > 1 ? arguments[1].ToString().MaskMongoDBCommandLambdaIfNeeded() : "";
                }
            }
            catch (Exception e)
            {
                // Every failure logs at warn, with no throttling, before falling through to null.
                Log.Warn("GetQueryFromEnvironment() failed: " + e);
            }

            return null;
        }
    }
}
