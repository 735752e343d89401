using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Makes sure that an intra-request call when a call is made to the Get response inside the context of a transaction.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=false)]
	internal sealed class HttpWebRequestGetResponseExitInstrumentor : AInstrumentor, INetFxInstrumentor
	{
		/// <summary>
		/// Name of the interceptor. This must match the interceptor type defined in
		/// an entry in the interceptors.xml file.
		/// </summary>
		public const string InterceptorName = "HttpWebRequest GetResponse exit";
        /// <summary>
        /// Constructor.
        /// </summary>
        public HttpWebRequestGetResponseExitInstrumentor()
		{
            //Need to set this instance to the instance we will return when the Instrumentation
            //property is accessed.
            Instrumentation = CreateDefaultInstrumentationInstance();

		    // One exit transformation covers both getting the response and opening the request
		    // body stream.
		    MethodTransformation md = new MethodTransformation(InterceptorName, 0);
            // GetRequestStream is listed too, because a request that sends a body calls it before
            // GetResponse.
            Instrumentation.AddClassToInstrument("System.Net.HttpWebRequest", new[]
            {
                new MethodMatch("System.Net.WebResponse GetResponse()", md),
                new MethodMatch("System.IO.Stream GetRequestStream()", md)
            });
		}
	}
}
