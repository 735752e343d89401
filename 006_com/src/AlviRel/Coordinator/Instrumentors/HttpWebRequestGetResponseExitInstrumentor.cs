/*
 * Its constructor lists one class, with two of its method matches, to instrument.
 */
namespace AlviRel.Coordinator.Instrumentors
{
  using AlviRel.Agent.Conf;

  internal sealed class HttpWebRequestGetResponseExitInstrumentor : AInstrumentor
  {
    public HttpWebRequestGetResponseExitInstrumentor()
    {
      this.v = this.n(false);
      // A single transformation is built here and handed to both matches below, so editing this
      // one line changes how both methods are treated.
      MethodTransformation transformation = new MethodTransformation(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(3, 847560884, typeof (com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint.TurboMetricDataHolder), 'f'), 0);
      this.v.AddClassToInstrument(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(12L, 6, 543354480), new MethodMatch(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737614702, 7, 15), transformation), new MethodMatch(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(3L, 4, 543358243), transformation));
    }

    internal sealed class u
    {
      internal string a;
    }
  }
}
