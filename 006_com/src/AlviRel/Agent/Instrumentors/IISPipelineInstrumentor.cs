/*
 * Hooks the asynchronous request-notification pair on System.Web.HttpApplication. One interceptor
 * sees the Begin call, which returns the IAsyncResult that the End call later receives, and
 * another interceptor sees that End call.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class IISPipelineInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public const string BeginInterceptorName = "ASP.NET IIS Pipeline Begin";
        public const string EndInterceptorName = "ASP.NET IIS Pipeline End";

        public IISPipelineInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // Both matches pass ControlFlowChoice.Last as an int. They give the interceptor name
            // directly instead of through a shared transformation object.
            AlviRel.Agent.Conf.MethodMatch[] methodMatches = new AlviRel.Agent.Conf.MethodMatch[]
            {
                new AlviRel.Agent.Conf.MethodMatch("System.IAsyncResult BeginProcessRequestNotification(System.Web.HttpContext,System.AsyncCallback)", BeginInterceptorName, (int)ControlFlowChoice.Last),
                new AlviRel.Agent.Conf.MethodMatch("System.Web.RequestNotificationStatus EndProcessRequestNotification(System.IAsyncResult)", EndInterceptorName, (int)ControlFlowChoice.Last)
            };

            // No ClassMatchType is given here, so this overload of AddClassToInstrument decides
            // how the class name is matched.
            Instrumentation.AddClassToInstrument("System.Web.HttpApplication", methodMatches);
        }
    }
}
