/*
 * Registers an exact-name match on RenderChildren of System.Web.UI.HtmlControls.HtmlForm for
 * instrumentation, with a transformation built from a helper-returned name and the value 0.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class EUMFooterInstrumentor : AInstrumentor
    {
        public EUMFooterInstrumentor()
        {
            this.Instrumentation = CreateInstrumentation(false);
            this.Instrumentation.AddClassToInstrument("System.Web.UI.HtmlControls.HtmlForm", new MethodMatch[] { new MethodMatch("RenderChildren", MethodMatchType.ExactMatch, new MethodTransformation(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(1L, 3, 543358560), 0)) });
        }
    }
}
