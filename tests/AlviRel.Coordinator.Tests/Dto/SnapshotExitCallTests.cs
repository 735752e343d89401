/*
 * Exercises the controller DTOs that carry exit calls and match-point configuration, asserting on
 * their getters after each step. The exit-call tests merge extra timings into one
 * SnapshotExitCall, append name/value properties and read asynchrony back from them, and copy a
 * call through its copy constructor. The remaining tests cover an empty TransactionSnapshot and a
 * TransactionMatchPointConfig that is deep-copied or converted to a DTO with parts left null.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using Xunit;

namespace AlviRel.Coordinator.Tests.Dto
{
    public class SnapshotExitCallTests
    {
        [Fact]
        public void MergedCallsKeepTheirTotalAndTheSlowestAndFastestCall()
        {
            // The call starts at 40 ms over 1 call with no errors; the two additions below bring
            // the total to 40 + 100 + 5 = 145 ms and the count to 3, and since 40 lies between
            // them the expected max is 100 and the expected min is 5.
            var call = new SnapshotExitCall(TransactionExitPointType.HTTP, "{[UNRESOLVED][12]}", 40, 1, 0);
            call.addTimeTaken(100);
            call.incrementCount(1);
            call.addTimeTaken(5);
            call.incrementCount(1);
            call.incrementErrorCount(1);

            Assert.Equal(145, call.getTimeTakenInMillis());
            Assert.Equal(3, call.getCount());
            Assert.Equal(1, call.getErrorCount());
            Assert.Equal(100, call.getMaxTimeTakenInMs());
            Assert.Equal(5, call.getMinTimeTakenInMs());
            // A call built with no arguments reports a max of 0.
            Assert.Equal(0, new SnapshotExitCall().getMaxTimeTakenInMs());
        }

        [Fact]
        public void PropertiesAppendAndDecideWhetherTheCallIsAsynchronous()
        {
            var call = new SnapshotExitCall();
            // Adding a null array leaves the properties null, and such a call is not asynchronous.
            call.addProperties(null);
            Assert.Null(call.getProperties());
            Assert.False(SnapshotExitCallHelper.isAsync(call));

            call.addProperties(new[] { new NameValuePair("Start Time", "17") });
            call.addProperties(new[] { new NameValuePair("Asynchronous", "No") });
            // The second addProperties appends to the first: two pairs, rendered in order as
            // "name:value;" each.
            Assert.Equal(2, call.getProperties().Length);
            Assert.Equal("Start Time:17;Asynchronous:No;", call.getPropertiesAsString());
            Assert.False(SnapshotExitCallHelper.isAsync(call));

            // Once an "Asynchronous" entry of "Yes" follows the earlier "No", the call counts as
            // asynchronous.
            call.addProperties(new[] { new NameValuePair("Asynchronous", "Yes") });
            Assert.True(SnapshotExitCallHelper.isAsync(call));
        }

        [Fact]
        public void ACopyCanBeNarrowedWithoutChangingTheOriginal()
        {
            var original = new SnapshotExitCall(TransactionExitPointType.JDBC, "db", 30, 4, 1);
            original.setDetailString("SELECT 1");
            original.setCloned(true);

            var copy = new SnapshotExitCall(original);
            copy.setTimeTakenInMillis(7);
            copy.setCount(1);

            Assert.Equal("SELECT 1", copy.getDetailString());
            Assert.Equal(TransactionExitPointType.JDBC, copy.getType());
            // The copy does not take over the cloned flag, and narrowing its time and count leaves
            // the original's 30 ms and 4 calls as they were.
            Assert.False(copy.isCloned());
            Assert.Equal(30, original.getTimeTakenInMillis());
            Assert.Equal(4, original.getCount());
        }

        [Fact]
        public void ASnapshotWithoutExitCallsValidates()
        {
            Assert.True(new TransactionSnapshot().validate());
        }

        [Fact]
        public void ADeepCopiedMatchPointConfigLeavesTheSourceExcludeRulesAlone()
        {
            var rule = new ExcludeRule("health", null);
            rule.setId(7);
            var source = new TransactionMatchPointConfig(true, new MatchPointDiscoveryConfig(true, null, new[] { rule }), null);

            var copy = new TransactionMatchPointConfig();
            source.deepCopy(copy);
            // A source with no discovery config must deep-copy without throwing.
            new TransactionMatchPointConfig(true, null, null).deepCopy(new TransactionMatchPointConfig());

            Assert.Equal(7, rule.getId());
            Assert.Equal("health", copy.getDiscoveryConfig().getExcludes()[0].getName());
            // The copied exclude rule keeps its name but not its id, which is 0, while the source
            // rule keeps 7.
            Assert.Equal(0, copy.getDiscoveryConfig().getExcludes()[0].getId());
        }

        [Fact]
        public void AMatchPointConfigWithoutEntryPointTypeConvertsToADto()
        {
            Assert.Null(new TransactionMatchPointConfig(true, null, null).toDTO().getEntryPointTypeString());
        }
    }
}
