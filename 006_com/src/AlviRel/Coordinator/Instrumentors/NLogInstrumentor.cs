/*
 * Its constructor names one class with four methods to instrument, each matched with
 * MethodMatchType.Exact.
 */
namespace AlviRel.Coordinator.Instrumentors
{
  using AlviRel.Agent.Conf;
  using AlviRel.Utils.Wrappers;
  using System.Xml;

  internal sealed class NLogInstrumentor : AInstrumentor
  {
    public NLogInstrumentor()
    {
      this.v = this.n(false);
      // All four MethodMatch entries have the same shape: a helper-computed method name,
      // MethodMatchType.Exact, a second helper-computed value, and 0. Adding a method means adding
      // one more entry of this shape to the same call.
      this.v.AddClassToInstrument(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(11L, 1, 543358208), new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l((string) null, 1289255205, 'q', 6), MethodMatchType.Exact, com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(6L, 0, 543358227), 0), new MethodMatch(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(7, 847561550, typeof (com.alvirel.ee.controller.api.dto.transactionmonitor.GenericExitPointTypes), '\u0015'), MethodMatchType.Exact, com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(13L, 7, 543358228), 0), new MethodMatch(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(7, 847561590, typeof (com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet.ParameterMatchTypeHelper.ka), '\u008E'), MethodMatchType.Exact, com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(9L, 4, 543358432), 0), new MethodMatch(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(4, 847561570, typeof (com.alvirel.ee.util.clock.vv.bj), '|'), MethodMatchType.Exact, com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(13L, 8, 543358444), 0));
    }

    internal sealed class y
    {
      /// <summary>
      /// y holds one XmlElement reference, which is null until something assigns it.
      /// </summary>
      internal XmlElement s;
    }
  }
}
