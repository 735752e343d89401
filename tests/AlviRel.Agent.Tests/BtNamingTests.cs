using System;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// BT naming: the parts a POJO split rule takes from an intercepted call, the removal of
    /// build-dependent counters from generated names, and the BT name length limit.
    /// </summary>
    public class BtNamingTests
    {
        public class Customer
        {
            public string Name { get; set; }
            public string getName() { return Name; }
        }

        public class Order
        {
            public Customer Customer { get; set; }
            public Customer getCustomer() { return Customer; }
        }

        private static readonly object[] Params = { "first", new Order { Customer = new Customer { Name = "Ann" } } };

        private static object Extract(int operationType, string operation, object invokedObject = null)
        {
            return new CustomObjectExtractor(operationType, operation).extractValue(invokedObject, "Shop.Billing.Invoice", "Pay", Params, "rule");
        }

        [Theory]
        [InlineData(3, "Shop.Billing.Invoice")]
        [InlineData(4, "Invoice")]
        [InlineData(7, "Pay")]
        [InlineData(8, "Invoice.Pay")]
        [InlineData(9, "Shop.Billing.Invoice.Pay")]
        public void NamePartsFromClassAndMethod(int operationType, string expected)
        {
            Assert.Equal(expected, Extract(operationType, null));
        }

        [Fact]
        public void ParameterByIndex()
        {
            Assert.Equal("first", Extract(1, "0"));
        }

        [Fact]
        public void ParameterThroughGetterChain()
        {
            Assert.Equal("Ann", Extract(1, "1.getCustomer().getName()"));
        }

        [Theory]
        [InlineData("2")]
        [InlineData("-1")]
        [InlineData("first")]
        [InlineData("")]
        public void MissingParameterGivesNoPart(string operation)
        {
            Assert.Null(Extract(1, operation));
        }

        [Fact]
        public void InvokedObjectThroughGetterChain()
        {
            Assert.Equal("Ann", Extract(2, "getCustomer().getName()", Params[1]));
        }

        [Fact]
        public void ThreadIdOfTheCallingThread()
        {
            Assert.Equal(Convert.ToString(System.Threading.Thread.CurrentThread.ManagedThreadId), Extract(5, null));
        }

        [Fact]
        public void UnknownOperationGivesNoPart()
        {
            Assert.Null(Extract(42, "x"));
        }

        [Theory]
        [InlineData("Foo$$Lambda$12/0x000001f", "Foo$$Lambda")]
        [InlineData("<>c__DisplayClass5_0", "<>c__DisplayClass")]
        [InlineData("<Run>b__0_1", "<Run>b__")]
        [InlineData("OrderService", "OrderService")]
        [InlineData("", "")]
        [InlineData(null, null)]
        public void GeneratedNamesLoseTheirCounter(string name, string expected)
        {
            Assert.Equal(expected, CustomObjectExtractor.fixLambdaClassName(name));
        }

        [Fact]
        public void GeneratedSimpleClassNameIsFixedToo()
        {
            object part = new CustomObjectExtractor(4, null).extractValue(null, "Shop.Worker+<>c__DisplayClass3_1", "Run", null, "rule");
            Assert.Equal("Worker+<>c__DisplayClass", part);
        }

        [Fact]
        public void NamesBelowTheLimitAreKept()
        {
            string name = new string('a', BTNameUtils.BT_NAME_MAX_LEN - 1);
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
