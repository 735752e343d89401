using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Puts are reported as exits and Gets as entries, on both MQDestination and MQQueue.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=false)]
	internal sealed class IBMWMQInstrumentor : AInstrumentor, INetFxInstrumentor
	{
		/// <summary>
		/// Name of the interceptor. This must match the interceptor type defined in
		/// an entry in the interceptors.xml file.
		/// </summary>
		public const string ExitInterceptor = "IBMWMQ Exit";

		/// <summary>
		/// Name of the interceptor. This must match the interceptor type defined in
		/// an entry in the interceptors.xml file.
		/// </summary>
		public const string EntryGetInterceptorName = "IBMWMQ Entry Get";

		/// <summary>
		/// Constructor.
		/// </summary>
		public IBMWMQInstrumentor()
		{
			//Need to set this instance to the instance we will return when the Instrumentation
			//property is accessed.
			Instrumentation = CreateDefaultInstrumentationInstance();

            // Only the listed Put and Get overloads are intercepted; Get overloads without the
            // Int32 arguments are not listed.
            MethodMatch[] methodMatches =
            {
                new MethodMatch("System.Void Put(IBM.WMQ.MQMessage,IBM.WMQ.MQPutMessageOptions)",
                                ExitInterceptor, -1),
                new MethodMatch("System.Void Put(IBM.WMQ.MQMessage,IBM.WMQ.MQPutMessageOptions,System.Int32)",
                                ExitInterceptor, -1),
                new MethodMatch("System.Void Get(IBM.WMQ.MQMessage,IBM.WMQ.MQGetMessageOptions,System.Int32)",
                                 EntryGetInterceptorName, -1),
                new MethodMatch("System.Void Get(IBM.WMQ.MQMessage,IBM.WMQ.MQGetMessageOptions,System.Int32,System.Int32)",
                                EntryGetInterceptorName, -1),
            };
            // Each class is matched by its exact name, so both get the same list.
            Instrumentation.AddClassToInstrument("IBM.WMQ.MQDestination", methodMatches);
		    Instrumentation.AddClassToInstrument("IBM.WMQ.MQQueue", methodMatches);
		}
	}
}
