/*
 * Its constructor assigns v from n(false) and then makes a single AddClassAndMethodToInstrument
 * call with three helper-computed values and a trailing 0.
 */
namespace AlviRel.Coordinator.Instrumentors
{
  using AlviRel.Agent.Conf;

  internal sealed class EventLogErrorInstrumentor : AInstrumentor
  {
    public EventLogErrorInstrumentor()
    {
      this.v = this.n(false);
      this.v.AddClassAndMethodToInstrument(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(8L, 2, 543358324), com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l((string) null, 1289252620, 'ä', 8), com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(10L, 1, 543358281), 0);
    }
  }
}
