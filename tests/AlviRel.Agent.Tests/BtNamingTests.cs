/*
 * Checks trimBusinessTransactionName: a name shorter than BT_NAME_MAX_LEN is returned as the same
 * instance, null stays null, and a 250-character name comes back no longer than the limit and
 * keeps its start.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.config;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// BT naming: the BT name length limit.
    /// </summary>
    public class BtNamingTests
    {
        [Fact]
        public void NamesBelowTheLimitAreKept()
        {
            string name = new string('a', BTNameUtils.BT_NAME_MAX_LEN - 1);
            // Same checks reference identity, so a name under the limit must not be copied.
            Assert.Same(name, BTNameUtils.trimBusinessTransactionName(name));
            Assert.Null(BTNameUtils.trimBusinessTransactionName(null));
        }

        [Fact]
        public void LongNamesAreCroppedToTheLimit()
        {
            string trimmed = BTNameUtils.trimBusinessTransactionName(new string('b', 250));
            Assert.True(trimmed.Length <= BTNameUtils.BT_NAME_MAX_LEN);
            Assert.StartsWith("bbbb", trimmed);
        }
    }
}
