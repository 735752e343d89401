/*
 * Builds a UrlErrorEventGenerator with a scheduler that records its request, and with every other
 * dependency null. It then checks the delay the generator asks for when no report frequency is
 * set.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using AlviRel.Log;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The URL error reporter schedules itself every 15 minutes when url.error.report.frequency is not set.
    /// </summary>
    public class UrlErrorEventGeneratorTests
    {
        /// <summary>
        /// Only scheduleWithFixedDelay records anything, and Delay stays -1 unless that method is
        /// called, so any other way of scheduling fails the test.
        /// </summary>
        private sealed class RecordingScheduler : IAgentScheduledExecutorService
        {
            internal long Delay = -1;
            public IAgentScheduledFuture scheduleAtFixedRate(IAgentRunnable command, long initialDelay, long period, AgentTimeUnit? unit) { return null; }
            public IAgentScheduledFuture scheduleWithFixedDelay(IAgentRunnable command, long initialDelay, long delay, AgentTimeUnit? unit) { Delay = delay; return null; }
            public IAgentScheduledFuture schedule(IAgentRunnable command, long delay, AgentTimeUnit? unit) { return null; }
            public IAgentScheduledFuture schedule(IAgentCallable command, long delay, AgentTimeUnit? unit) { return null; }
            public void shutdownNow() { }
            public void shutdown() { }
            public bool awaitTermination(long delay, AgentTimeUnit? unit) { return true; }
        }

        [Fact]
        public void WithoutAFrequencyTheReporterRunsEveryFifteenMinutes()
        {
            var scheduler = new RecordingScheduler();

            // Scheduling has to happen in the constructor and work with null dependencies, because
            // the instance is thrown away at once.
            new UrlErrorEventGenerator(null, new LazyLogger("UrlErrorEventGeneratorTests"), null, scheduler, null);

            // 15 * 60 * 1000 = 900000, fifteen minutes counted in milliseconds. The unit argument
            // is not recorded.
            Assert.Equal(15 * 60 * 1000L, scheduler.Delay);
        }
    }
}
