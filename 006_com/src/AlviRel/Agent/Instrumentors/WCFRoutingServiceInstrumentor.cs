/*
 * Registers the WCF routing client's OperationAsyncResult constructor and its CallOperation
 * method, each with its own interceptor name and a Classic transformation.
 */
using System.Reflection;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    sealed class WCFRoutingServiceInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public const string ConstructorInterceptorName = "WCF Routing OperationAsyncResult Constructor";
        public const string CallInterceptorName = "WCF Routing OperationAsyncResult CallOperation";
        /// <summary>
        /// Overridden to true, so this instrumentor is disabled by default, like the data services
        /// entry instrumentor.
        /// </summary>
        public override bool DisabledByDefault => true;

        public WCFRoutingServiceInstrumentor()
        {
            Instrumentation = this.CreateDefaultInstrumentationInstance();

            // Both transformations pass MethodTransformationType.Classic explicitly, whereas the
            // other instrumentors use the MethodTransformation constructor that takes only a name,
            // with or without the Synchronous value.
            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.RouteOperationAsyncResult, 
                new Conf.MethodMatch(
                    WellKnownMethodSignatures.System_ServiceModel_Routing_RoutingClientBase_OperationAsyncResult_ctor, 
                    new Conf.MethodTransformation(Conf.MethodTransformationType.Classic, ConstructorInterceptorName)),
                new Conf.MethodMatch(
                    WellKnownMethodSignatures.System_ServiceModel_Routing_RoutingClientBase_OperationAsyncResult_CallOperation,
                    new Conf.MethodTransformation(Conf.MethodTransformationType.Classic, CallInterceptorName)));
        }
    }
}
