/*
 * Its constructor sets up one method match on two fixed classes. It then hands the caller's
 * dictionary to d, together with the same transformation.
 */
namespace AlviRel.Coordinator.Instrumentors
{
  using AlviRel.Agent.Conf;
  using AlviRel.Utils.Wrappers;
  using System.Collections.Generic;
  using System.Runtime.InteropServices;

  internal sealed class RemotingExitInstrumentor : AInstrumentor
  {
    public RemotingExitInstrumentor(IDictionary<string, string> a)
    {
      this.v = this.n(false);
      MethodTransformation methodTransformation = new MethodTransformation(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(1, 847561224, typeof (com.alvirel.ee.controller.api.dto.OSTypedPropertyDefinitions), 'Ã'), 0);
      MethodMatch methodMatch = new MethodMatch(CoordinatorService.uf.d(4, 1880734832, (string) null), methodTransformation);
      this.v.AddClassToInstrument(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(0, 847561273, typeof (com.alvirel.ee.agent.debug.api.ConfigurationNotificationListener), 'É'), methodMatch);
      this.v.AddClassToInstrument(AlviRel.Utils.Wrappers.br.s(6, 2, 13, 1011693364), methodMatch);
      // d runs last, after v is set and the fixed classes are added. The dictionary a is passed on
      // unchanged and is not checked for null here.
      this.d(a, methodTransformation);
    }

    /// <summary>
    /// LayoutKind.Auto lets the runtime choose the field order, so zn cannot be marshaled to
    /// unmanaged code.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct zn
    {
      internal com.alvirel.util.org.apache.log4j.dd v;
    }
  }
}
