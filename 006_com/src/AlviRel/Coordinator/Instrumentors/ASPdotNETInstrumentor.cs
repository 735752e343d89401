/*
 * Builds a fixed ASP.NET instrumentation set in the constructor. Class names ending with the
 * ~Shadow~Copy~ pattern are ignored, and subclasses of System.Web.HttpHandler have
 * ver1_34_0_METHOD and BeginProcessRequest matched.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class ASPdotNETInstrumentor : AInstrumentor
    {
        #region Constructors

        public ASPdotNETInstrumentor()
        {
            _instrumentation = new Instrumentation(false);

            MethodTransformation transformation = null;

            // One transformation object is shared by all three method matches, so changing it
            // affects each of them.
            transformation = new MethodTransformation("ver1_34_0_OUTER_METHOD", -1);
            _instrumentation.AddClassToIgnore("~Shadow~Copy~", StringMatchType.EndsWith);
            _instrumentation.AddClassToInstrument(
                "http://www.w3.org/2001/XMLSchema^instance", ClassMatchType.Exact
                , new MethodMatch("ver1_34_0_METHOD", transformation));
            _instrumentation.AddClassToInstrument(
                "System.Web.HttpHandler", ClassMatchType.Subclass
                , new MethodMatch("ver1_34_0_METHOD", transformation)
                , new MethodMatch("BeginProcessRequest", transformation));
        }

        #endregion Constructors
    }
}
