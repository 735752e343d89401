/*
 * Builds InstrumentorManager instances from instrumentor status flags, instrumentor arguments,
 * custom exit point definitions, POCO rules and custom activity definitions, then checks the
 * Instrumentation list CreateInstrumentations returns for the .NET Framework (false) or CoreCLR
 * (true). Each test finds one instrumentation by name and inspects its class matches, method
 * matches and the interceptors and context ids of their transformations. Rules given through the
 * update methods appear in lists built afterwards, and GetCustomTransformationIdMap maps the
 * generated context ids back to custom exit point ids.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using AlviRel.Agent.Conf;
using AlviRel.Agent.InstrumentationConfiguration;
using AlviRel.Agent.Instrumentors;
using AlviRel.Agent.Interceptors;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.poco;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using Xunit;
using StringMatchType = AlviRel.Agent.Conf.StringMatchType;
using DtoStringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;
using DtoStringMatchType = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatchType;

namespace AlviRel.Coordinator.Tests
{
    /// <summary>
    /// The instrumentations the coordinator hands the profiler (command 1), as the machine agent's
    /// instrumentor settings and the controller's custom exit points shape them.
    /// </summary>
    public class InstrumentorManagerTests
    {
        /// <summary>
        /// No custom activity definitions and a null last argument; a missing args dictionary
        /// becomes an empty one.
        /// </summary>
        private static InstrumentorManager Manager(Dictionary<string, bool> status, Dictionary<string, string> args = null)
        {
            return new InstrumentorManager(status, args ?? new Dictionary<string, string>(), new List<CustomActivityDefinition>(), null);
        }

        private static Instrumentation Find(IEnumerable<Instrumentation> sent, string name)
        {
            // Null when no instrumentation has the name; two with the same name would make
            // SingleOrDefault throw.
            return sent.SingleOrDefault(i => i.Name == name);
        }

        [Fact]
        public void ConfigTurnsInstrumentorsOffAndDefaultOffOnesOn()
        {
            // A false flag drops the instrumentor from the list entirely, a true flag brings in
            // one that is otherwise absent, and unlisted instrumentors keep their defaults, as
            // EUMHead does.
            var status = new Dictionary<string, bool> { { "ADOdotNETInstrumentor", false }, { "ThreadStartCLR4Instrumentor", true } };

            List<Instrumentation> sent = Manager(status).CreateInstrumentations(false);

            Assert.Null(Find(sent, "ADOdotNETInstrumentor"));
            Assert.True(Find(sent, "ThreadStartCLR4Instrumentor").Enabled);
            Assert.Null(Find(sent, "ThreadStartCLR2Instrumentor"));
            Assert.True(Find(sent, "EUMHeadInstrumentor").Enabled);
        }

        [Fact]
        public void EachRuntimeGetsItsOwnInstrumentationsAndTheSharedOnes()
        {
            InstrumentorManager manager = Manager(new Dictionary<string, bool>());

            // The flag picks the runtime, false for the .NET Framework and true for CoreCLR; the
            // ADO.NET instrumentor appears in both lists.
            List<Instrumentation> netFx = manager.CreateInstrumentations(false);
            List<Instrumentation> coreClr = manager.CreateInstrumentations(true);

            Assert.NotNull(Find(netFx, "RemotingExitInstrumentor"));
            Assert.Null(Find(coreClr, "RemotingExitInstrumentor"));
            Assert.NotNull(Find(coreClr, "AspDotNetCoreV3Instrumentor"));
            Assert.Null(Find(netFx, "AspDotNetCoreV3Instrumentor"));
            Assert.NotNull(Find(netFx, "ADOdotNETInstrumentor"));
            Assert.NotNull(Find(coreClr, "ADOdotNETInstrumentor"));
        }

        [Fact]
        public void BothRemotingEntriesEnabledKeepsTheMscorlibOne()
        {
            // With both remoting entry instrumentors on, only the mscorlib one is sent and the
            // manager writes false back into the caller's status dictionary.
            var status = new Dictionary<string, bool> { { "RemotingEntryInstrumentor", true }, { "RemotingMscorlibEntryInstrumentor", true } };

            List<Instrumentation> sent = Manager(status).CreateInstrumentations(false);

            Assert.NotNull(Find(sent, "RemotingMscorlibEntryInstrumentor"));
            Assert.Null(Find(sent, "RemotingEntryInstrumentor"));
            Assert.False(status["RemotingEntryInstrumentor"]);
        }

        [Fact]
        public void InstrumentorArgsAddClassAndMethodMatches()
        {
            // Each comma-separated entry is trimmed and split at its last dot into class and
            // method, so this adds My.Remoting.Sink.Send and Other.Sink.Process.
            var args = new Dictionary<string, string> { { "RemotingExitInstrumentor", "My.Remoting.Sink.Send , Other.Sink.Process" } };

            Instrumentation remoting = Find(Manager(new Dictionary<string, bool>(), args).CreateInstrumentations(false), "RemotingExitInstrumentor");

            // The two built-in formatter sinks stay first and the configured classes follow in
            // argument order.
            Assert.Equal(new[] { "System.Runtime.Remoting.Channels.BinaryClientFormatterSink", "System.Runtime.Remoting.Channels.SoapClientFormatterSink", "My.Remoting.Sink", "Other.Sink" },
                remoting.ClassMatches.Select(c => c.NameMatch.Text));
            // An added class is matched by exact name and its method by name, with the Remoting
            // exit interceptor.
            ClassMatch added = remoting.ClassMatches[2];
            Assert.Equal(StringMatchType.Equals, added.NameMatch.MatchType);
            Assert.Equal("Send", added.MethodMatches.Single().NameMatch.Text);
            Assert.Equal(MethodMatchType.Name, added.MethodMatches.Single().TypeMatch);
            Assert.Equal("Remoting exit", added.MethodMatches.Single().Transformation.Interceptors.Single());
        }

        [Fact]
        public void CustomExitPointsGetContextIdsThatMapBackToTheirDefinitions()
        {
            InstrumentorManager manager = Manager(new Dictionary<string, bool>());
            // Keys equal the definitions' own ids; 42 names an interface with parameter types, 41
            // only a class and method.
            var definitions = new Dictionary<long, CustomExitPointDefinition>
            {
                { 41, ExitPoint(41, new POJOMethodDefinition(POJOMatchType.MATCHES_CLASS, "Shop.Cart", "Checkout")) },
                { 42, ExitPoint(42, new POJOMethodDefinition(POJOMatchType.IMPLEMENTS_INTERFACE, "Shop.IPayment", "Pay", "System.Decimal", "System.String")) }
            };

            // Applying the same definitions twice still yields two class matches, so an update
            // replaces the earlier set instead of adding to it.
            manager.UpdateCustomExitPointInstrumentation(definitions);
            manager.UpdateCustomExitPointInstrumentation(definitions);

            Instrumentation exits = Find(manager.CreateInstrumentations(false), "CustomExitPointInstrumentor");
            Assert.Equal(2, exits.ClassMatches.Count);
            MethodMatch checkout = exits.ClassMatches[0].MethodMatches.Single();
            Assert.Equal(MethodMatchType.Name, checkout.TypeMatch);
            Assert.Equal("Checkout", checkout.NameMatch.Text);
            ClassMatch payment = exits.ClassMatches[1];
            // An interface rule becomes an all-types interface search, and parameter types turn
            // the method match into an EndsWith on the signature text, with a space before the
            // name.
            Assert.Equal(ClassMatchType.ImplementsInterfaceSearchAll, payment.TypeMatch);
            MethodMatch pay = payment.MethodMatches.Single();
            Assert.Equal(MethodMatchType.Signature, pay.TypeMatch);
            Assert.Equal(StringMatchType.EndsWith, pay.NameMatch.MatchType);
            Assert.Equal(" Pay(System.Decimal,System.String)", pay.NameMatch.Text);

            // Each generated context id maps back to its definition's original id and the
            // CustomExitPoint type: 41 for Checkout, 42 for Pay.
            Dictionary<int, CustomTransformation> ids = manager.GetCustomTransformationIdMap();
            Assert.Equal(2, ids.Count);
            Assert.Equal(41, ids[checkout.Transformation.ContextIds.Single()].OriginalId);
            Assert.Equal(42, ids[pay.Transformation.ContextIds.Single()].OriginalId);
            Assert.Equal(CustomTransformation.Types.CustomTransformationType.CustomExitPoint, ids[pay.Transformation.ContextIds.Single()].Type);
        }

        [Fact]
        public void PocoRulesBecomeClassMatchesForThePocoOrServiceEndpointInterceptor()
        {
            InstrumentorManager manager = Manager(new Dictionary<string, bool>());
            // Inherits-from-class with a StartsWith name, plus two method matches: one on the
            // @Scheduled attribute and one on the Run name.
            var transaction = new POCOMatchRule(POJOMatchType.INHERITS_FROM_CLASS, new DtoStringMatch(DtoStringMatchType.STARTSWITH, "Shop.Jobs."),
                new[] { new DtoStringMatch(DtoStringMatchType.EQUALS, "@Scheduled"), new DtoStringMatch(DtoStringMatchType.EQUALS, "Run") });
            transaction.setDisplayName("Nightly jobs");
            var endpoint = new POCOMatchRule(POJOMatchType.MATCHES_CLASS, new DtoStringMatch(DtoStringMatchType.EQUALS, "Shop.Api"),
                new[] { new DtoStringMatch(DtoStringMatchType.CONTAINS, "Order") });

            // The flag and id choose interceptor and context id: false with -1 gives POCO and -1,
            // true with 77 gives SEP and 77.
            manager.UpdatePocoInstrumentation(new[] { new POCOBasedRuleConfig(transaction, false, -1), new POCOBasedRuleConfig(endpoint, true, 77) });

            Instrumentation poco = Find(manager.CreateInstrumentations(false), "POCOInstrumentor");
            ClassMatch jobs = poco.ClassMatches[0];
            Assert.Equal("Nightly jobs", jobs.RuleName);
            Assert.Equal(ClassMatchType.InheritsSearchAll, jobs.TypeMatch);
            Assert.Equal(StringMatchType.StartsWith, jobs.NameMatch.MatchType);
            Assert.Equal(MethodMatchType.Attribute, jobs.MethodMatches[0].TypeMatch);
            // The leading @ marks an attribute match and is stripped from the text sent.
            Assert.Equal("Scheduled", jobs.MethodMatches[0].NameMatch.Text);
            Assert.Equal(MethodMatchType.Name, jobs.MethodMatches[1].TypeMatch);
            Assert.Equal("POCO", jobs.MethodMatches[1].Transformation.Interceptors.Single());
            Assert.Equal(-1, jobs.MethodMatches[1].Transformation.ContextIds.Single());
            MethodMatch order = poco.ClassMatches[1].MethodMatches.Single();
            Assert.Equal(StringMatchType.Contains, order.NameMatch.MatchType);
            Assert.Equal("SEP", order.Transformation.Interceptors.Single());
            Assert.Equal(77, order.Transformation.ContextIds.Single());
        }

        [Fact]
        public void CustomActivitiesInstrumentProducersAndConsumersUnderTheIdsWrittenForTheAgent()
        {
            var config = new XmlDocument();
            // Three activities: a producer, a consumer whose instrumentation sits inside its
            // correlation with one parameter type, and a consumer that starts a multithreaded
            // transaction.
            config.LoadXml("<activities>" +
                "<producer><instrumentation><class-name>Shop.Queue</class-name><method-name>Send</method-name><match-type>MATCHES_CLASS</match-type></instrumentation></producer>" +
                "<consumer><correlation><instrumentation><class-name>Shop.IWorker</class-name><method-name>Handle</method-name><match-type>IMPLEMENTS_INTERFACE</match-type><param-types>Shop.Message</param-types></instrumentation></correlation></consumer>" +
                "<consumer start-multithreaded-transaction='true'><instrumentation><class-name>Shop.Pool</class-name><method-name>Start</method-name><match-type>MATCHES_CLASS</match-type></instrumentation></consumer>" +
                "</activities>");
            var activities = new CustomActivityConfiguration();

            // The manager is given Definitions only after Build has read the config.
            XmlDocument forAgent = activities.Build(config);
            var manager = new InstrumentorManager(new Dictionary<string, bool>(), new Dictionary<string, string>(), activities.Definitions, null);

            // GetAttribute yields an empty string when transformationId is absent; the
            // multithreaded consumer gets no id and no class match, so only two activities are
            // instrumented.
            var ids = forAgent.SelectNodes("//instrumentation").Cast<XmlElement>().Select(e => e.GetAttribute("transformationId")).ToList();
            Assert.NotEqual("", ids[0]);
            Assert.NotEqual("", ids[1]);
            Assert.Equal("", ids[2]);
            Instrumentation custom = Find(manager.CreateInstrumentations(false), "CustomActivityInstrumentor");
            Assert.Equal(2, custom.ClassMatches.Count);
            MethodMatch send = custom.ClassMatches[0].MethodMatches.Single();
            Assert.Equal("CustomActivityProducerInterceptor", send.Transformation.Interceptors.Single());
            // Context ids sent to the profiler equal the ids written for the agent, compared as
            // text.
            Assert.Equal(ids[0], send.Transformation.ContextIds.Single().ToString());
            ClassMatch worker = custom.ClassMatches[1];
            Assert.Equal("Shop.IWorker", worker.NameMatch.Text);
            MethodMatch handle = worker.MethodMatches.Single();
            Assert.Equal("CustomActivityConsumerInterceptor", handle.Transformation.Interceptors.Single());
            Assert.Equal(ids[1], handle.Transformation.ContextIds.Single().ToString());
            // Parameter types give the consumer a signature match of ' Handle(Shop.Message)'.
            Assert.Equal(" Handle(Shop.Message)", handle.NameMatch.Text);
        }

        /// <summary>
        /// Wraps a method definition in an instrumentation point inside a custom exit point
        /// definition carrying the given id.
        /// </summary>
        private static CustomExitPointDefinition ExitPoint(long id, POJOMethodDefinition method)
        {
            var point = new InstrumentationPoint();
            point.setMethodDefinition(method);
            var definition = new CustomExitPointDefinition();
            definition.setId(id);
            definition.setInstrumentationPoint(point);
            return definition;
        }
    }
}
