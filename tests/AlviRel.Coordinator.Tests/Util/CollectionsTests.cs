using System;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using Xunit;

namespace AlviRel.Coordinator.Tests.Util
{
    public class CollectionsTests
    {
        [Fact]
        public void HashMapFollowsJavaPutGetRemove()
        {
            Map<string, string> map = new HashMap<string, string>();
            Assert.Null(map.put("k", "v1"));
            Assert.Equal("v1", map.put("k", "v2"));
            Assert.Equal("v2", map.Get("k"));
            Assert.Null(map.get("missing"));
            map.put("n", null);
            Assert.Null(map.remove("n"));
            Assert.True(map.containsKey("n"));
            Assert.Equal(2, map.Size);
        }

        [Fact]
        public void HashMapRejectsValueTypesThatCannotBeNull()
        {
            Assert.Throws<InvalidOperationException>(() => new HashMap<string, int>());
        }

        [Fact]
        public void CompareAndSwapOnlyWinsOnTheExpectedValue()
        {
            IntegerAdder adder = new IntegerAdder(3);
            Assert.False(adder.compareAndSwap(2, 9));
            Assert.True(adder.compareAndSwap(3, 9));
            Assert.Equal(9, adder.get());
        }
    }
}
