/*
 * String helpers that hide MongoDB query details when the JDBC configuration says bind variables
 * are not captured, and return the text unchanged when they are.
 */
using AlviRel.Agent.Interceptors.MongoDB;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb.lexer;
using System;

namespace AlviRel.Agent.Interceptors
{
    static class DbCommandMaskerExtension
    {
        /// <summary>
        /// Created on the first masking call and then shared by all later calls.
        /// </summary>
        static readonly Lazy<MongoMasker> MongoMasker = new Lazy<MongoMasker>(() => new MongoMasker());
        public static string MaskStringThroughBinaryIfNeeded(this ObjectExtension objectExtension)
        {
            // Uses the extension's ToStringThroughBinary text instead of ToString; both then go
            // through the same masking.
            return MaskMongoDbCommandJsonIfNeeded(objectExtension.ToStringThroughBinary());
        }
        public static string MaskStringIfNeeded(this ObjectExtension objectExtension)
        {
            return MaskMongoDbCommandJsonIfNeeded(objectExtension.ToString());
        }
        public static string MaskMongoDbCommandJsonIfNeeded(this string expression)
        {
            if (expression == null)
            {
                return null;
            }
            else if (!LifeCycleManager.getInjector().getJDBCConfiguration().areBindVariablesCaptured())
            {
                // Command JSON is rewritten by the masker's query generalizer rather than hidden
                // entirely.
                return MongoMasker.Value.generalizeQueryText(expression,200);
            }
            return expression;
        }

        public static string MaskMongoDBCommandLambdaIfNeeded(this string expression)
        {
            if (expression == null)
            {
                return null;
            }
            else if (!LifeCycleManager.getInjector().getJDBCConfiguration().areBindVariablesCaptured())
            {
                // Lambda expressions are not generalized; the whole expression is replaced by a
                // fixed notice.
                return "Query expression is masked due to the sensitive information filter enabled. Please change configuration to see the query";
            }
            return expression;
        }
    }
}
