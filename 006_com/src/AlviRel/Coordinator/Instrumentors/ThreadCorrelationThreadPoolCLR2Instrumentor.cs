/*
 * Its constructor makes three AddClassToInstrument calls covering four methods in total. Each call
 * is restricted to DotNetVersion.CLR2 and ClassMatchType.Exact, and the class also overrides q to
 * return true.
 */
namespace AlviRel.Coordinator.Instrumentors
{
  using AlviRel.Agent.Conf;
  using AlviRel.Utils.Wrappers;
  using System.Text.RegularExpressions;

  internal sealed class ThreadCorrelationThreadPoolCLR2Instrumentor : AInstrumentor
  {
    public override bool q
    {
      get
      {
        return true;
      }
    }

    public ThreadCorrelationThreadPoolCLR2Instrumentor()
    {
      this.v = this.n(false);
      // Each method gets its own new MethodTransformation of type Wrap with -1, so the matches
      // share no transformation object. Only the helper-computed values differ between them.
      this.v.AddClassToInstrument(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j((string) null, 8, 5, 1277668640), ClassMatchType.Exact, DotNetVersion.CLR2, new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(15L, 6, 1859160473), MethodMatchType.Exact, new MethodTransformation(MethodTransformationType.Wrap, AlviRel.Utils.Wrappers.br.s(3, 16, 14, 1011688798), -1)));
      this.v.AddClassToInstrument(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j((string) null, 6, 6, 1277666671), ClassMatchType.Exact, DotNetVersion.CLR2, new MethodMatch(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737611528, 0, 6), MethodMatchType.Exact, new MethodTransformation(MethodTransformationType.Wrap, AlviRel.Utils.Wrappers.br.s(2, 21, 1, 1011688799), -1)));
      // The third class carries two method matches in one call, each with its own Wrap
      // transformation and Exact method matching.
      this.v.AddClassToInstrument(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(14L, 8, 1859161632), ClassMatchType.Exact, DotNetVersion.CLR2, new MethodMatch(AlviRel.Utils.Wrappers.br.s(0, 23, 12, 1011693081), MethodMatchType.Exact, new MethodTransformation(MethodTransformationType.Wrap, com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(7L, 0, 543355468), -1)), new MethodMatch(AzureQueueEntryInstrumentor.o(7, 1185803299, 13, typeof (com.alvirel.ee.util.collections.bounded.safety.bh)), MethodMatchType.Exact, new MethodTransformation(MethodTransformationType.Wrap, AzureQueueEntryInstrumentor.o(1, 1185803677, 8, typeof (AlviRel.Utils.Wrappers.bv)), -1)));
    }

    internal sealed class zo
    {
      /// <summary>
      /// zo pairs a Regex with a string, and both are null until assigned.
      /// </summary>
      internal Regex x;
      internal string c;
    }
  }
}
