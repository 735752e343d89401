/*
 * Records one MongoDB call, meaning its command, host, port, database name and BSON text, for the
 * generic exit call machinery. The first constructor captures raw values and has no snapshot exit
 * call. The second copies all five values from an existing exit call and takes explicit start
 * times plus a snapshot exit call. When the call ends, that snapshot entry receives the measured
 * elapsed time.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.netviz;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb
{
    public class MongoDBExitCall : AGenericTypeCurrentExitCall, ITranslationPlaceHolder, ISocketInfoExitCall
    {
        private readonly string command;

        private readonly string host;

        private readonly string port;

        private readonly string bson;

        private readonly string databaseName;

        /// <summary>
        /// Null when the call is built from raw values; in that case endExitCall updates no
        /// snapshot.
        /// </summary>
        private readonly SnapshotExitCall originalSEC;

        public MongoDBExitCall(AFastTransactionExitPointInterceptor exitInterceptor, string command, string host, string port, string databaseName, string bson)
            : base(exitInterceptor)
        {
            this.command = command;
            this.host = host;
            this.port = port;
            this.databaseName = databaseName;
            this.bson = bson;
            originalSEC = null;
        }

        public MongoDBExitCall(AFastTransactionExitPointInterceptor exitInterceptor, MongoDBExitCall currentExitCall, long startTimeInMS, long startTimeInNS, SnapshotExitCall originalSEC)
            : base(exitInterceptor, startTimeInMS, startTimeInNS)
        {
            command = currentExitCall.getCommand();
            host = currentExitCall.getHost();
            port = currentExitCall.getPort();
            databaseName = currentExitCall.getDatabaseName();
            bson = currentExitCall.getBson();
            this.originalSEC = originalSEC;
        }

        public virtual string getHost()
        {
            return host;
        }

        public virtual string getPort()
        {
            return port;
        }

        public virtual string getDatabaseName()
        {
            return databaseName;
        }

        public virtual string getCommand()
        {
            return command;
        }

        public virtual string getBson()
        {
            return bson;
        }

        /// <summary>
        /// Only the host, port and database form the key, so calls with different commands or BSON
        /// share it. For host db1, port 27017 and database shop, the key is MongoDB-db1:27017:shop.
        /// </summary>
        public override string getOldFashionedCacheKey(object invokedObject)
        {
            return "MongoDB-" + host + ":" + port + ":" + databaseName;
        }

        public override void endExitCall()
        {
            // The base end step runs before the elapsed time is read and copied to the snapshot
            // entry.
            base.endExitCall();
            if (null != originalSEC)
            {
                originalSEC.setTimeTakenInMillis(getElapsedTime());
            }
        }
    }
}
