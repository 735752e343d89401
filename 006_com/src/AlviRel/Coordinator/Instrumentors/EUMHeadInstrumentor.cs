/*
 * Pairs System.Web.UI.HtmlControls.HtmlHead with the names RenderStart and RenderChildren and the
 * value 0 for instrumentation.
 */
namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class EUMHeadInstrumentor : AInstrumentor
    {
        public EUMHeadInstrumentor()
        {
            this.Instrumentation = CreateInstrumentation(false);
            this.Instrumentation.AddClassAndMethodToInstrument("System.Web.UI.HtmlControls.HtmlHead", "RenderStart", "RenderChildren", 0);
        }
    }
}
