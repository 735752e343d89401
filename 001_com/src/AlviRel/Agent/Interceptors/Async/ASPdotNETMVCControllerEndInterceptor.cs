/*
 * End-side partner of the MVC controller begin interceptor, sharing its activation rule and its
 * ignore-404 pending BT setting; with that setting on, the base end logic filters the pending BT
 * on an HttpException with code 404 and validates it in every other case.
 */
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.Async
{
    internal class ASPdotNETMVCControllerEndInterceptor : AASPdotNETAsyncEndEntryInterceptor
    {
        public const string Name = "ASP.NET MVC Controller End";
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
            return "ASP.NET MVC Controller End Interceptor";
        }

        public override bool isBTPendingInitially()
        {
            return ASPdotNETNodeProperties.IsMvcIgnore404Enabled;
        }


        protected override bool IsActive
        {
            get { return !ASPdotNETNodeProperties.IISPipelineInstrumentation; }
        }
    }
}
