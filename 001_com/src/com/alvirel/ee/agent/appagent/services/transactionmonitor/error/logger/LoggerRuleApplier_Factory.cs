/*
 * Factory for LoggerRuleApplier used by the dependency-injection container. Get builds a new
 * applier on every call, and create returns a new factory.
 */
using System;
using AlviRel.Common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
    public sealed class LoggerRuleApplier_Factory : dagger.@internal.Factory<LoggerRuleApplier>, IServiceProvider<LoggerRuleApplier>
    {
        public LoggerRuleApplier_Factory()
        {
        }

        public LoggerRuleApplier Get()
        {
            return new LoggerRuleApplier();
        }

        public static dagger.@internal.Factory<LoggerRuleApplier> create()
        {
            return new LoggerRuleApplier_Factory();
        }
    }
}
