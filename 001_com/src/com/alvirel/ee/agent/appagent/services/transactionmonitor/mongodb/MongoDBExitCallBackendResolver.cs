/*
 * Maps each backend identity option name to a value taken from a MongoDB exit call, so a backend
 * can be identified by its host, port or database.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.generic;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb
{
    public class MongoDBExitCallBackendResolver : AGenericExitTypeBackendResolver
    {
        public MongoDBExitCallBackendResolver(AGenericExitPointDelegate genericExitPointDelegate) : base(genericExitPointDelegate)
        {
        }

        public override string getRuntimeValue(BackendIdentityHelper.AgentBackendIdentityOption bio, CurrentExitCall exitCall, object invokedObject)
        {
            // The exit call must be a MongoDBExitCall or this cast throws. Names are compared
            // exactly and case-sensitively, and any name other than Host, Port or Database throws
            // InvalidOperationException.
            MongoDBExitCall mongoDBExitCall = (MongoDBExitCall)exitCall;
            if (bio.getName().Equals("Host"))
                return mongoDBExitCall.getHost();
            else if (bio.getName().Equals("Port"))
                return mongoDBExitCall.getPort();
            else if (bio.getName().Equals("Database"))
                return mongoDBExitCall.getDatabaseName();
            else
                throw new InvalidOperationException("Invalid BackendIdentityOption received:" + bio.getName() + "not supported by this backend resolver: MongoDBExitCallBackendResolver");
        }
    }
}
