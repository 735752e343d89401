/*
 * Its constructor instruments one class, matched by ClassMatchType.Interface, with fourteen method
 * matches in a single call. Two transformation objects are created first and shared among the
 * matches: alternateTransformation serves two of them and defaultTransformation the other twelve.
 */
namespace AlviRel.Coordinator.Instrumentors
{
  using AlviRel.Agent.Conf;
  using ProtoBuf;

  internal sealed class log4netInstrumentor : AInstrumentor
  {
    public log4netInstrumentor()
    {
      this.v = this.n(false);
      // alternateTransformation is used by the second and ninth MethodMatch in the list below, so
      // moving it to another entry changes which method gets it. Both transformations are created
      // before the call because each is referenced by several matches within it.
      MethodTransformation alternateTransformation = new MethodTransformation(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(4, 847560913, typeof (com.alvirel.ee.controller.api.dto.ReregisterNodeTicket), 'Ì'), 0);
      // defaultTransformation is shared by the twelve remaining matches, so a change here affects
      // all of them at once.
      MethodTransformation defaultTransformation = new MethodTransformation(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737614394, 2, 7), 0);
      // All matches sit in this one call. To add a method, append another MethodMatch and choose
      // one of the two transformations for it.
      this.v.AddClassToInstrument(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(7, 847561616, typeof (Ionic.Zip.vf), 'È'), ClassMatchType.Interface, new MethodMatch(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(11L, 1, 543358054), defaultTransformation), new MethodMatch(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(7, 847561601, typeof (com.alvirel.ee.agent.resolver.og), 'I'), alternateTransformation), new MethodMatch(CoordinatorService.uf.d(5, 1880735055, (string) null), defaultTransformation), new MethodMatch(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(6L, 1, 1655669723, 7L), defaultTransformation), new MethodMatch(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737614382, 0, 5), defaultTransformation), new MethodMatch(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(4L, 5, 543358017), defaultTransformation), new MethodMatch(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(3, 847561689, typeof (Ionic.Zip.ReadProgressEventArgs), '\u001C'), defaultTransformation), new MethodMatch(CoordinatorService.uf.d(7, 1880735364, (string) null), defaultTransformation), new MethodMatch(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(12L, 2, 1655669349, 7L), alternateTransformation), new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(1L, 6, 1859160175), defaultTransformation), new MethodMatch(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(1L, 1, 1655669330, 8L), defaultTransformation), new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(11L, 1, 1859160225), defaultTransformation), new MethodMatch(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(10L, 7, 1655669389, 6L), defaultTransformation), new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(13L, 2, 1859160575), defaultTransformation));
    }
  }
}
