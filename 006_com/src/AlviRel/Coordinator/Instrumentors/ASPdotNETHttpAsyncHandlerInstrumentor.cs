/*
 * Configures instrumentation for four request-lifecycle methods on System.Web.HttpApplication. The
 * constructor creates the Instrumentation first, because every later registration is added to it.
 * It then excludes classes whose names end with the WebAppsDiscovery assembly name. Finally it
 * registers one shared match array twice: once by inheritance and once by exact class name.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    /// <summary>
    /// Instrumentor for ASP.NET asynchronous handlers.
    /// </summary>
    internal sealed class ASPdotNETHttpAsyncHandlerInstrumentor : AInstrumentor
	{
        public ASPdotNETHttpAsyncHandlerInstrumentor()
        {
        	this.Instrumentation = CreateInstrumentation(false);
            // Each match pairs a method name with a name returned by a helper call and the value
            // -1.
            MethodMatch[] A = new MethodMatch[]
            {
                new MethodMatch("BeginRequestNotification", CoordinatorService.uf.d(0, 1880732468, null), -1),
            	new MethodMatch("EndRequestNotification", CoordinatorService.uf.d(7, 1880732467, null), -1),
            	new MethodMatch("FinishRequestNotification", com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737608205, 2, 13), -1),
            	new MethodMatch("SetData", com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737608203, 4, 6), -1)
            };

            this.Instrumentation.AddClassToIgnore("AlviRel.WebAppsDiscovery.dll", StringMatchType.EndsWith);
            this.Instrumentation.AddClassToInstrument("System.Web.HttpApplication", ClassMatchType.Inherits, A);
            this.Instrumentation.AddClassToInstrument("System.Web.HttpApplication", ClassMatchType.ExactMatch, A);
        }
	}
}
