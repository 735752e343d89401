/*
 * Declares a helper for fetching instance user data and IP addresses from a data web service,
 * together with its response type. As written, each method has an empty body and
 * connectToDataWebServiceAndParseResponse returns null, so callers get no response.
 */
using com.alvirel.ee.util.csspecific.threads;
using AlviRel.Log;
using AlviRel.Common.Translation;
using System.Net.Http;

namespace com.alvirel.ee.agent.resolver {
	public class CloudInstanceDataWebServiceResolverHelper {
		[JavaNotImplemented]
		internal CloudInstanceDataWebServiceResolverHelper(IResolver cloudResolver, ILogger logger) {}
		
		[JavaNotImplemented]		
		internal virtual void cancelResolution() {}
		
		[JavaNotImplemented]
		internal virtual void setCountdownLatch() {}

		
		/// <summary>
		/// Holds the raw user-data string and the IP address strings taken from one service
		/// response.
		/// </summary>
		public class WebServiceResponse {
			
			public string userData;

			public string[] ipAddresses;
		}
		
		[JavaNotImplemented]
		internal virtual CloudInstanceDataWebServiceResolverHelper.WebServiceResponse connectToDataWebServiceAndParseResponse(bool fetchUserData, bool fetchIPData) {
			return null;
		}

		[JavaNotImplemented]
		internal void cleanUpAfterRun() {}
	}

}
