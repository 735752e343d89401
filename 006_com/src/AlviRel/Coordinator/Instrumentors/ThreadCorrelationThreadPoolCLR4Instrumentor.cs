/*
 * Its constructor makes two AddClassToInstrument calls, both limited to DotNetVersion.CLR4. One
 * class is matched exactly with two methods, and one is matched as an interface with one method.
 */
namespace AlviRel.Coordinator.Instrumentors
{
  using AlviRel.Agent.Conf;
  using AlviRel.Utils.Wrappers;
  using System;

  internal sealed class ThreadCorrelationThreadPoolCLR4Instrumentor : AInstrumentor
  {
    public ThreadCorrelationThreadPoolCLR4Instrumentor()
    {
      this.v = this.n(false);
      // Every method here uses MethodMatchType.Exact and a fresh Wrap MethodTransformation with
      // -1, the same pattern as the CLR2 instrumentor. Unlike that one, this class does not
      // override q.
      this.v.AddClassToInstrument(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(12L, 6, 543357973), ClassMatchType.Exact, DotNetVersion.CLR4, new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l((string) null, 1289252041, 'Y', 6), MethodMatchType.Exact, new MethodTransformation(MethodTransformationType.Wrap, AlviRel.Utils.Wrappers.br.s(8, 20, 1, 1011693413), -1)), new MethodMatch(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(0L, 4, 1655669269, 9L), MethodMatchType.Exact, new MethodTransformation(MethodTransformationType.Wrap, AzureQueueEntryInstrumentor.o(0, 1185803676, 2, typeof (com.alvirel.ee.agent.debug.events.AgentDebugTransactionEvent)), -1)));
      this.v.AddClassToInstrument(AzureQueueEntryInstrumentor.o(7, 1185803764, 13, typeof (com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IGlassfishLifecycleEventListener)), ClassMatchType.Interface, DotNetVersion.CLR4, new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l((string) null, 1289248959, '\u001C', 6), MethodMatchType.Exact, new MethodTransformation(MethodTransformationType.Wrap, AlviRel.Utils.Wrappers.br.s(4, 23, 12, 1011688793), -1)));
    }

    internal sealed class j
    {
      internal by o;
    }

    internal sealed class zp
    {
      internal bool v;
      internal object x;
      /// <summary>
      /// The field a is a nullable DiscoveryResolution, so it may carry no value, while v starts
      /// false and x starts null.
      /// </summary>
      internal Nullable<com.alvirel.ee.controller.api.dto.transactionmonitor.DiscoveryResolution> a;
    }
  }
}
