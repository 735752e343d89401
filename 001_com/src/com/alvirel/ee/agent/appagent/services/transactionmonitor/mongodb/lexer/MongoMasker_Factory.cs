/*
 * Creates a new MongoMasker on every Get call, and create returns a new factory each time, so no
 * masker is shared.
 */
using AlviRel.Common;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb.lexer
{
    public sealed class MongoMasker_Factory : Factory<MongoMasker>, IServiceProvider<MongoMasker>
    {
        public MongoMasker_Factory()
        {
        }

        public MongoMasker Get()
        {
            return new MongoMasker();
        }

        public static Factory<MongoMasker> create()
        {
            return new MongoMasker_Factory();
        }
    }
}
