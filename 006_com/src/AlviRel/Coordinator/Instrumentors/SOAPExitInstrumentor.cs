/*
 * Its constructor assigns v from n(false) and then makes one AddClassAndMethodToInstrument call
 * with three helper-computed values and 0.
 */
namespace AlviRel.Coordinator.Instrumentors
{
  using AlviRel.Agent.Conf;

  internal sealed class SOAPExitInstrumentor : AInstrumentor
  {
    public SOAPExitInstrumentor()
    {
      this.v = this.n(false);
      this.v.AddClassAndMethodToInstrument(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(2L, 4, 543358378), com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l((string) null, 1289249110, '6', 2), com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(7L, 5, 543357962), 0);
    }

    /// <summary>
    /// o groups a long and two strings, which are 0 and null until assigned.
    /// </summary>
    internal sealed class o
    {
      internal long r;
      internal string v;
      internal string b;
    }
  }
}
