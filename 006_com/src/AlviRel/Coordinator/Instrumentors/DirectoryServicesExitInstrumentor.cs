/*
 * Sets up, in its constructor, which classes and methods are to be instrumented. One class gets
 * two method matches and a second class gets one. Class and method names come from static helper
 * calls instead of literals.
 */
namespace AlviRel.Coordinator.Instrumentors
{
  using AlviRel.Agent.Conf;
  using AlviRel.Utils.Wrappers;
  using System;

  internal sealed class DirectoryServicesExitInstrumentor : AInstrumentor
  {
    public DirectoryServicesExitInstrumentor()
    {
      // v must be assigned from n(false) before the AddClassToInstrument calls below, since each
      // of them is made on v.
      this.v = this.n(false);
      this.v.AddClassToInstrument(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(5L, 2, 543358594), new MethodMatch(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(2, 847560855, typeof (com.ralbevel.ee.dto.pb.ServiceEndpointDefinitionList), '¾'), AzureQueueEntryInstrumentor.o(1, 1185804140, 1, typeof (AlviRel.Coordinator.MachineSnapshot.tr)), 0), new MethodMatch(AlviRel.Utils.Wrappers.br.s(0, 14, 5, 1011691613), AzureQueueEntryInstrumentor.o(5, 1185804136, 14, typeof (com.alvirel.ee.agent.util.pool.APooledObject)), 0));
      this.v.AddClassToInstrument(AlviRel.Utils.Wrappers.br.s(3, 21, 0, 1011691579), new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(11L, 6, 1859161031), com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(2L, 0, 1655669647, 5L), 0));
    }

    internal sealed class zk
    {
      /// <summary>
      /// Because s is Nullable, it can be empty as well as hold any MessageDestinationType value,
      /// and it starts empty.
      /// </summary>
      internal Nullable<com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.MessageDestinationType> s;
    }
  }
}
