/*
 * Its constructor applies one method match to two classes, and the class overrides q.
 */
namespace AlviRel.Coordinator.Instrumentors
{
  using AlviRel.Agent.Conf;
  using AlviRel.Utils.Wrappers;

  internal sealed class RemotingEntryInstrumentor : AInstrumentor
  {
    /// <summary>
    /// q is fixed at true for this instrumentor, whatever the object's state.
    /// </summary>
    public override bool q
    {
      get
      {
        return true;
      }
    }

    public RemotingEntryInstrumentor()
    {
      this.v = this.n(false);
      // This match is built once and passed to both AddClassToInstrument calls. It passes -1 as
      // its last argument, where most matches in these instrumentors pass 0.
      MethodMatch methodMatch = new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l((string) null, 1289252603, 'â', 1), com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(12L, 0, 543358451), -1);
      this.v.AddClassToInstrument(CoordinatorService.uf.d(8, 1880735007, (string) null), methodMatch);
      this.v.AddClassToInstrument(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(11L, 1, 1859160151), methodMatch);
    }

    internal sealed class zl
    {
      internal string a;
      internal string y;
    }

    internal sealed class zm
    {
      internal long x;
    }
  }
}
