/*
 * Its constructor names one class and three of its methods to instrument, all in a single
 * AddClassToInstrument call.
 */
namespace AlviRel.Coordinator.Instrumentors
{
  using AlviRel.Agent.Conf;
  using AlviRel.Utils.Wrappers;

  internal sealed class MessagingExitInstrumentor : AInstrumentor
  {
    public MessagingExitInstrumentor()
    {
      this.v = this.n(false);
      // Each MethodMatch here takes two helper-computed values and a 0, with no
      // MethodTransformation object, unlike the matches in the HTTP and IBM XMS instrumentors. The
      // three matches differ only in those two values.
      this.v.AddClassToInstrument(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(2L, 5, 543353963), new MethodMatch(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(1, 847560904, typeof (com.alvirel.ee.agent.appagent.services.objectmonitor.memory.custommemorystructures.CustomMemoryStructureRuleApplier), '¼'), AzureQueueEntryInstrumentor.o(1, 1185803921, 11, typeof (Ionic.Zip.CompressionMethod)), 0), new MethodMatch(AlviRel.Utils.Wrappers.br.s(1, 8, 2, 1011693558), CoordinatorService.uf.d(6, 1880735022, (string) null), 0), new MethodMatch(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(13L, 0, 1655669733, 3L), com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(12L, 2, 1859160073), 0));
    }
  }
}
