/*
 * Registers Get, GetAsync, Send and SendAsync on MQQueue under two namespaces for instrumentation.
 * Get and GetAsync share one helper-returned name, while Send and SendAsync each get their own.
 * All four use the value -1.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    /// <summary>
    /// Instrument IBM WMQ
    /// </summary>
    internal sealed class IBMWMQInstrumentor : AInstrumentor
    {
        public IBMWMQInstrumentor()
        {
            this.Instrumentation = CreateInstrumentation(false);
            MethodMatch[] A = new MethodMatch[]
			{
				new MethodMatch("Get", CoordinatorService.uf.d(7, 1880734737, null), -1),
				new MethodMatch("GetAsync", CoordinatorService.uf.d(7, 1880734737, null), -1),
				new MethodMatch("Send", com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737614834, 2, 0), -1),
				new MethodMatch("SendAsync", com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737614839, 7, 14), -1)
			};
            // The same array is reused for the second class name.
            this.Instrumentation.AddClassToInstrument("com.ibm.mq.MQQueue", A);
            this.Instrumentation.AddClassToInstrument("IBM.WMQ.MQQueue", A);
        }
    }
}
