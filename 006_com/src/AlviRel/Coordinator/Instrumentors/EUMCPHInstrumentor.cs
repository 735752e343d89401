/*
 * Pairs System.Web.UI.PageStatePersister with the names SaveViewState and AddCrossPageHeader and
 * the value 0 for instrumentation.
 */
namespace AlviRel.Coordinator.Instrumentors
{
    /// <summary>
    /// End user monitoring CPH instrumentor.
    /// </summary>
    internal sealed class EUMCPHInstrumentor : AInstrumentor
    {
        /// <summary>
        /// Returns true on every call; no condition is checked.
        /// </summary>
        public override bool AcceptClass
        {
            get
            {
                return true;
            }
        }

        public EUMCPHInstrumentor()
        {
            this.Instrumentation = CreateInstrumentation(false);
            this.Instrumentation.AddClassAndMethodToInstrument("System.Web.UI.PageStatePersister", "SaveViewState", "AddCrossPageHeader", 0);
        }
    }
}
