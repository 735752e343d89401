/*
 * Instruments a single method, CoreProcessRequest on
 * System.Web.Services.Protocols.HttpServerProtocol, through the combined class-and-method helper
 * instead of building method matches or a transformation object by hand.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class ASPdotNETWebServicesInstrumentor : AInstrumentor
    {
        #region Constructors

        public ASPdotNETWebServicesInstrumentor()
        {
            _instrumentation = new Instrumentation(false);

            _instrumentation.AddClassAndMethodToInstrument(
                "System.Web.Services.Protocols.HttpServerProtocol", "CoreProcessRequest", "System.Web.Services.Protocols", -1);
        }

        #endregion Constructors
    }
}
