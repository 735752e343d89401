/*
 * End-side partner of the IHttpAsyncHandler begin interceptor, active under the same condition,
 * IIS pipeline instrumentation off; correlation and context restoration come entirely from the
 * abstract end entry base.
 */
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.Async
{
    internal class ASPdotNETHttpAsyncHandlerEndInterceptor : AASPdotNETAsyncEndEntryInterceptor
    {
        public const string Name = "ASP.NET IHttpAsyncHandler End";
        public override int getInterceptorId()
        {
            return -1;
        }

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "ASP.NET IHttpAsyncHandler End Interceptor";
        }

        protected override bool IsActive
        {
            get { return !ASPdotNETNodeProperties.IISPipelineInstrumentation; }
        }
    }
}
