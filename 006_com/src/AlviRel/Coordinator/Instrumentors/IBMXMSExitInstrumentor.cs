/*
 * Its constructor registers two classes, both matched by ClassMatchType.Interface, and gives each
 * its own group of method matches. Four methods share primaryTransformation and three share
 * secondaryTransformation.
 */
namespace AlviRel.Coordinator.Instrumentors
{
  using AlviRel.Agent.Conf;

  internal sealed class IBMXMSExitInstrumentor : AInstrumentor
  {
    public IBMXMSExitInstrumentor()
    {
      this.v = this.n(false);
      // primaryTransformation is created once and reused by all four matches of the first class,
      // so a change to it applies to each of them.
      MethodTransformation primaryTransformation = new MethodTransformation(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(6, 847560812, typeof (com.alvirel.ee.service.analytics.common.Supplier<>), '\u0017'), 0);
      this.v.AddClassToInstrument(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(4L, 3, 1655669673, 10L), ClassMatchType.Interface, new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(15L, 0, 1859160996), primaryTransformation), new MethodMatch(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j((string) null, 1, 8, 1277668760), primaryTransformation), new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l((string) null, 1289252735, 'Ë', 6), primaryTransformation), new MethodMatch(AzureQueueEntryInstrumentor.o(0, 1185803780, 7, typeof (com.alvirel.ee.controller.api.dto.transientoperations.TransientBTDiscoveryConfig)), primaryTransformation));
      // The three matches of the second class use this separate object and not
      // primaryTransformation, so a change here leaves the first class's matches as they are.
      MethodTransformation secondaryTransformation = new MethodTransformation(CoordinatorService.uf.d(7, 1880735188, (string) null), 0);
      this.v.AddClassToInstrument(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737614582, 5, 2), ClassMatchType.Interface, new MethodMatch(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j((string) null, 10, 4, 1277668713), secondaryTransformation), new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l((string) null, 1289252557, '8', 0), secondaryTransformation), new MethodMatch(AzureQueueEntryInstrumentor.o(8, 1185803957, 8, typeof (AlviRel.Agent.Communication.IPC.proto.SendDiagnosticResponse)), secondaryTransformation));
    }

    /// <summary>
    /// e groups three long fields and one bool. As class fields they default to 0 and false until
    /// assigned.
    /// </summary>
    internal sealed class e
    {
      internal long q;
      internal long v;
      internal long f;
      internal bool w;
    }
  }
}
