/*
 * Tests of the agent's configuration handlers, caches and collectors, each built directly and
 * checked only through their public results. Most tests build fresh objects, but several touch
 * static state: MemoryConfigCache, ActivityTraceSettings and the ObjectMonitoringService registry.
 * The object-monitoring test saves and restores its static state in a finally block. The scheduler
 * test shuts down its executor the same way. Entries added to MemoryConfigCache stay for the rest
 * of the test process, so other tests must not reuse config ids 9101 to 9104.
 */
using System.Collections.Generic;
using System.Text;
using System.Linq;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.services.objectmonitor;
using com.alvirel.ee.agent.appagent.services.objectmonitor.config;
using com.alvirel.ee.agent.appagent.services.objectmonitor.memory;
using com.alvirel.ee.agent.appagent.services.objectmonitor.memory.instancecount;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activitytracing;
using com.alvirel.ee.agent.appagent.services.snapshot.sla.session;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.service.analytics.collector;
using com.alvirel.ee.service.analytics.common;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// Rules the snapshot, analytics and object-counting jobs rest on, through the agent's own
    /// configuration handlers and collectors.
    /// </summary>
    public class AgentServicesRulesTests
    {
        [Fact]
        public void CallGraphPackagesAndSamplingFollowTheSnapshotServiceProperties()
        {
            var filtering = new CallGraphFilteringConfig("logs", 0);
            // The handler gets the granularity "20", a keep list and a comma-separated exclude
            // list with a space after the comma. It writes these into the filtering object, which
            // is why later asserts query filtering rather than handler.
            var handler = new CallGraphConfigHandler(filtering, "20", "com.acme.keep.*", "com.acme.*, System");

            Assert.True(filtering.excludeClass("com.acme.Orders"));
            Assert.True(filtering.excludeClass("System.Threading.Thread"));
            // "com.acmeother.Orders" shares the text prefix "com.acme" but not the package. It
            // stays included, so "com.acme.*" is expected to match only at a package boundary.
            Assert.False(filtering.excludeClass("com.acmeother.Orders"));
            // The keep list wins over the exclude list: "com.acme.keep.Audit" also matches
            // "com.acme.*", yet it is reported as overridden.
            Assert.True(filtering.overrideExcludedPackageForClass("com.acme.keep.Audit"));
            Assert.Equal(20, filtering.getSamplingInterval(false));
            // The same configuration gives 20 for false and 50 for true, so the true case is
            // expected not to use the configured granularity.
            Assert.Equal(50, filtering.getSamplingInterval(true));

            // A later push replaces the local lists and an empty granularity falls back to the
            // controller's rate.
            filtering.setSamplingInterval(30);
            // An empty granularity pushed after setSamplingInterval(30) leaves 30 in effect, as
            // the next assert shows.
            handler.servicePropertyChanged("SnapshotService", "callgraph-granularity-in-ms", "");
            handler.servicePropertyChanged("SnapshotService", "dont-show-packages", "org.lib");
            Assert.Equal(30, filtering.getSamplingInterval(false));
            // The pushed "org.lib" list replaces the earlier exclude list instead of adding to it,
            // so "com.acme.Orders" is no longer excluded.
            Assert.False(filtering.excludeClass("com.acme.Orders"));
            Assert.True(filtering.excludeClass("org.lib.Parser"));
        }

        [Fact]
        public void AnErrorGetsOneSnapshotUntilTheHourlyReset()
        {
            // The helper needs a scheduler manager. The finally block shuts it down with
            // shutdownNow whether or not an assert fails.
            var schedulers = new AgentSchedulerManagerInstance(new AlviRel.Log.LazyLogger("test"), new AgentSchedulerThreadPoolExecutorFactory());
            try
            {
                var helper = new ErrorSnapshotPolicyHelper(schedulers);
                // Each key is allowed once: 42 passes, then is refused. 43 is a separate key and
                // passes on its first use.
                Assert.True(helper.shouldAllowOncePerHour(42));
                Assert.False(helper.shouldAllowOncePerHour(42));
                Assert.True(helper.shouldAllowOncePerHour(43));
                // A null key is refused even on its first use.
                Assert.False(helper.shouldAllowOncePerHour(null));
                // Calling run directly stands in for the hourly reset, after which key 42 is
                // allowed again.
                helper.run();
                Assert.True(helper.shouldAllowOncePerHour(42));
            }
            finally
            {
                schedulers.shutdownNow();
            }
        }

        [Fact]
        public void UserDataIsWrittenAsTypedJsonAndRepeatedKeysBecomeLists()
        {
            var marker = new object();
            var spy = new UserDataSpy(new ADHashMap<string, object>(), marker, new TypeConversionConfigContainer());
            // Each value type is expected to keep its JSON form: the double is written as a
            // number, the bool as true, and null as the literal null.
            spy.accumulate("amount", 12.5);
            spy.accumulate("vip", true);
            spy.accumulate("note", "say \"hi\"");
            spy.accumulate("missing", null);
            spy.accumulate("tag", "a");
            // A second value under "tag" turns the entry into a list kept in insertion order,
            // written as ["a","b"].
            spy.accumulate("tag", "b");

            var sb = new StringBuilder();
            // spy appends the collected data to the builder, under a "userData" object.
            spy.spy(sb);
            string json = sb.ToString();

            Assert.Contains("\"userData\":{", json);
            Assert.Contains("\"amount\":12.5", json);
            Assert.Contains("\"vip\":true", json);
            // The embedded quotes of say "hi" come out backslash-escaped inside the JSON string.
            Assert.Contains("\"note\":\"say \\\"hi\\\"\"", json);
            Assert.Contains("\"missing\":null", json);
            Assert.Contains("\"tag\":[\"a\",\"b\"]", json);
        }

        [Fact]
        public void InstanceTrackingClassesAreTheEnabledConfigsLeftAfterAnUpdate()
        {
            var tracking = ConfigurationInfo.Type.INSTANCE_TRACKING;
            MemoryConfigCache.addConfigInfo(new ConfigurationInfo(9101, true, true, tracking), "Shop.Cart");
            MemoryConfigCache.addConfigInfo(new ConfigurationInfo(9102, true, true, tracking), "Shop.Order");
            // Ids 9101 and 9102 are enabled instance-tracking configs. 9103 is disabled, and 9104
            // is enabled but of the MEMORY_STRUCTURE type.
            MemoryConfigCache.addConfigInfo(new ConfigurationInfo(9103, false, false, tracking), "Shop.Draft");
            MemoryConfigCache.addConfigInfo(new ConfigurationInfo(9104, true, true, ConfigurationInfo.Type.MEMORY_STRUCTURE), "Shop.Cache");

            // Only enabled configs of the INSTANCE_TRACKING type count, so Shop.Draft is left out.
            ADHashSet<string> classes = MemoryConfigCache.getCurrentInstanceTrackingClasses();
            Assert.Contains("Shop.Cart", classes);
            Assert.Contains("Shop.Order", classes);
            Assert.DoesNotContain("Shop.Draft", classes);

            var kept = new ADHashSet<long?>();
            kept.add(9101);
            kept.add(9103);
            // The update keeps the given ids and drops the others, but only within the type it is
            // given. 9102 is dropped, while 9104, of another type, is untouched.
            MemoryConfigCache.updateConfigCache(kept, tracking);

            Assert.Null(MemoryConfigCache.getConfigIdForClassName("Shop.Order"));
            Assert.Null(MemoryConfigCache.getConfigInfo(9102));
            Assert.Equal(9101L, MemoryConfigCache.getConfigIdForClassName("Shop.Cart"));
            Assert.Equal(9104L, MemoryConfigCache.getConfigIdForClassName("Shop.Cache"));
        }

        [Fact]
        public void ACopiedTrackedObjectKeepsItsInstanceCounting()
        {
            var tracked = new POJOObjectConfiguration();
            tracked.setObjectType(POJOObjectConfiguration.CLASS_NAME_OBJECT_TYPE);
            tracked.setTrackInstanceCount(true);

            // copy returns the base type, so the result is cast back before checking that the
            // tracking flag survived.
            Assert.True(((POJOObjectConfiguration)tracked.copy()).isTrackInstanceCount());
        }

        [Fact]
        public void AccessMethodTracingIsSetByItsOwnPropertyName()
        {
            // The static registry is saved here so the finally block can put it back. That block
            // also resets the static flag, leaving other tests the starting state.
            ObjectRegistry registry = ObjectMonitoringService.getObjectRegistry();
            try
            {
                var service = new ObjectMonitoringService(null, null, null, null, null, null);
                // The property name ends in "Tracing", while the setting it is expected to flip is
                // named useAccessMethodsForActivityTrace.
                service.servicePropertyChanged("ObjectMonitoringService", "useAccessMethodsForActivityTracing", "true");
                Assert.True(ActivityTraceSettings.useAccessMethodsForActivityTrace);
            }
            finally
            {
                ActivityTraceSettings.useAccessMethodsForActivityTrace = false;
                ObjectMonitoringService.setObjectRegistry(registry);
            }
        }
        [Fact]
        public void CountedClassesAreTheTrackedOnesAndTheLargestPerKindWithoutTheAgentsOwn()
        {
            var tracked = new ADHashSet<string>();
            tracked.add("Shop.Tiny");
            var config = new InstanceCounterConfig(1, 1, tracked, InstanceCounterConfig.DEFAULT_SYSTEM_PACKAGE_PREFIXES);
            // The last number of each entry decides "largest". System.Byte[] has only 10 instances
            // but 20000 against System.String's 9000, and Shop.Order's 4000 beats Shop.Cart's 500.
            var histogram = new[]
            {
                new InstanceInfo("System.String", null, 900, 9000),
                new InstanceInfo("Shop.Order", null, 50, 4000),
                new InstanceInfo("AlviRel.Agent.MethodExecutionEnv", null, 70, 8000),
                new InstanceInfo("System.Byte[]", null, 10, 20000),
                new InstanceInfo("Shop.Cart", null, 5, 500),
                new InstanceInfo("Shop.Tiny", null, 1, 8),
            };

            var counted = ClrHistoInstanceCounter.select(histogram, config);

            // AlviRel.Agent.MethodExecutionEnv has the second-largest figure, 8000, yet is left
            // out as the agent's own class. The explicitly tracked Shop.Tiny is kept despite its
            // size of 8.
            Assert.Equal(new[] { "System.Byte[]", "Shop.Order", "Shop.Tiny" }, counted.Select(i => i.getClassName()));
            // Each kept class is tagged by why it was counted: SYSTEM and APPLICATION for the
            // largest of each kind, CUSTOM for the tracked one.
            Assert.Equal(new[] { "SYSTEM", "APPLICATION", "CUSTOM" }, counted.Select(i => i.getProperties().get("SUB_TYPE")));
            // The count is the third constructor argument, 50 for Shop.Order.
            Assert.Equal(50L, counted[1].getCount());
        }

        [Fact]
        public void SnapshotQueryStringsAreScrubbedWithOrWithoutTheirQuestionMark()
        {
            var scrubber = new SensitiveDataScrubber();
            // One filter applies to URLs containing "/login" and masks the "password" parameter.
            scrubber.setUrlFilters(new List<SensitiveURLConfig> { new SensitiveURLConfig(null, "/", "CONTAINS", "/login", "password") });

            // System.Web gives the query string without its '?', ASP.NET Core with it.
            Assert.Equal("password=*****&x=1", scrubber.scrubQueryParamsWithoutUrl("http://shop/login", "password=secret&x=1"));
            // A leading '?' is kept, and only the password value is masked; x=1 is left as it was.
            Assert.Equal("?password=*****&x=1", scrubber.scrubQueryParamsWithoutUrl("http://shop/login", "?password=secret&x=1"));
        }

        [Fact]
        public void AWildcardIgnoreEntryWithoutMessagePatternsIgnoresNoException()
        {
            // As the controller sends it: ignored exceptions listed, no message patterns.
            var config = new IgnoreExceptionsConfiguration(new[] { "*" }, null);

            // The wildcard is seen as present, but with no message patterns the assert below
            // expects it to match no exception message.
            Assert.True(config.allExceptionsWildcardPresent());
            Assert.False(config.ignoredExceptions.get("*").patternMatchFoundInMessage(new System.InvalidOperationException("boom")));
        }

        [Fact]
        public void AServiceAddedAsDisabledIsReportedDisabled()
        {
            var repository = new ServiceBootStrapRepository();
            // The two services are added through different methods with identical empty arguments,
            // so only the method chosen decides the enabled flag.
            repository.addEnabledService("Snapshots", "SnapshotService", new ADHashSet<string>(), new ADHashSet<string>(), new ADHashMap<string, string>(), null);
            repository.addDisabledService("Analytics", "AnalyticsService", new ADHashSet<string>(), new ADHashSet<string>(), new ADHashMap<string, string>(), null);

            Assert.True(repository.getInfoForService("Snapshots").isEnabled());
            Assert.False(repository.getInfoForService("Analytics").isEnabled());
        }

        [Fact]
        public void TwoDiagnosticSessionsForTheSameBtAndPolicyAreOneKey()
        {
            // Two separately built sessions with the same policy, business transaction id 7, flag
            // and session name are expected to be equal. The HashSet lookup further requires them
            // to produce the same hash code.
            var first = new DiagnosticRequestCaptureSession(SnapshotPolicy.SLOW_DIAGNOSTIC_SESSION, new AgentBusinessTransaction(7, null), false, "session-1");
            var second = new DiagnosticRequestCaptureSession(SnapshotPolicy.SLOW_DIAGNOSTIC_SESSION, new AgentBusinessTransaction(7, null), false, "session-1");

            Assert.Equal(first, second);
            Assert.Contains(second, new HashSet<DiagnosticRequestCaptureSession> { first });
        }

        /// <summary>
        /// This context returns business transaction 7 and a one-link caller chain built from
        /// "web-tier" and "12".
        /// </summary>
        private sealed class ContextFromComponent : TransactionIdentificationContext
        {
            public override AgentBusinessTransaction getBusinessTransaction() => new AgentBusinessTransaction(7, null);

            public override IList<ComponentLink> getCallerChain() => new List<ComponentLink> { new ComponentLink("web-tier", "12") };
        }

        [Fact]
        public void AnEndToEndLatencyFromACallerWithANonNumericComponentIdIsLoggedNotThrown()
        {
            var timestamp = new ETELatencyTimestamp(1000, "1000", null);
            timestamp.setEndTimestamp(1250);

            // Record.Exception returns null when the call throws nothing. A failure inside
            // reportProcessingTime must therefore be handled inside the method rather than thrown
            // to the caller.
            Assert.Null(Record.Exception(() => timestamp.reportProcessingTime(null, null, null, new ContextFromComponent())));
        }
    }
}
