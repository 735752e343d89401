using AlviRel.Agent.Conf;
using AlviRel.Common.Utilities.Injection;
using System.Reflection;
using System.Web;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request
{
	public class WrappedServletRequestParamSafetyTester
	{
		private static DynamicMethodUtils.SafeGetterDelegate<object, System.Web.HttpRequest> _getParams;
		private readonly HttpRequest _httpRequest;

		/// <summary>
		/// The reflection check runs only on CLR 2 or older. The getter is static, so it is
		/// resolved once for all instances.
		/// </summary>
		public WrappedServletRequestParamSafetyTester(object outerServletRequest)
		{
			//.NET 2.0 we need to guard against parsing the .NET 2.0 underlying values.
			if (SystemInformation.ClrVersionMajor <= 2)
			{
				_httpRequest = outerServletRequest as HttpRequest;

				if (_httpRequest != null)
				{
					DynamicMethodUtils.InitOnceGetterDelegate(ref _getParams, _httpRequest, "_params", false, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
				}
			}
		}

		/// <summary>
		/// Method that determines whether parameters have been parsed.  Parsing parameters on .NET 4.8 is not as big a deal,
		/// however in .NET 2.0 it is a complete deal.
		/// </summary>
		public bool haveParametersBeenParsed()
		{
			// On newer runtimes this is always true. On CLR 2 and older it is true only when the
			// private _params field is non-null.
			return SystemInformation.ClrVersionMajor > 2 || (_getParams != null && _getParams.Call(_httpRequest) != null);
		}
	}
}
