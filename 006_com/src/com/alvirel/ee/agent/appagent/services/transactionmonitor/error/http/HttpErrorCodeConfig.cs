using System;
using System.Linq;
using System.Text;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http
{
	/// <summary>
	/// This class defines the http error codes, its lower bound and upper bound, and
	/// provides method to check if a given http code is an error or not.
	/// </summary>
	public class HttpErrorCodeConfig
	{
		/// <summary>
		/// Starts false, so USE_DEFAULT codes capture URLs until the controller sends its setting.
		/// </summary>
		private static bool defaultDontCaptureURL = false;

		private static HttpErrorCodeConfig HTTP401;
		private static HttpErrorCodeConfig HTTP404;
		private static HttpErrorCodeConfig HTTP500;
		/// <summary>
		/// Fallback for codes in 400..505 that have no exact entry; it is not stored in
		/// errorCodeMap.
		/// </summary>
		private static HttpErrorCodeConfig HTTPRANGE; //static for all errors {400-505}
		private static readonly ConcurrentHashMap<int?, HttpErrorCodeConfig> errorCodeMap = new ConcurrentHashMap<int?, HttpErrorCodeConfig>();

		private readonly int ub;
		private readonly CaptureURLSettings? captureURL;

		private string errorMessage;
		private int lowerBound;
		private bool disabled;
		private HttpErrorCodeObject httpErrorCodeObject;

		static HttpErrorCodeConfig()
		{
			// Each single-code entry captures URLs regardless of the system default.
			HTTP401 = new HttpErrorCodeConfig(Instrumentation.CONTEXT.getInstrumentationMessageString("instrum.http401UCS", new string[0]), 401, 401, false, HttpErrorCodeConfig.CaptureURLSettings.CAPTURE_URL_TRUE);
			HTTP404 = new HttpErrorCodeConfig(Instrumentation.CONTEXT.getInstrumentationMessageString("instrum.http404UCS", new string[0]), 404, 404, false, HttpErrorCodeConfig.CaptureURLSettings.CAPTURE_URL_TRUE);
			HTTP500 = new HttpErrorCodeConfig(Instrumentation.CONTEXT.getInstrumentationMessageString("instrum.http500UCS", new string[0]), 500, 500, false, HttpErrorCodeConfig.CaptureURLSettings.CAPTURE_URL_TRUE);
			HTTPRANGE = new HttpErrorCodeConfig(Instrumentation.CONTEXT.getInstrumentationMessageString("instrum.httpErrUCS", new string[0]), 400, 505, false, HttpErrorCodeConfig.CaptureURLSettings.CAPTURE_URL_USE_DEFAULT);
			errorCodeMap.put(401, HTTP401);
			errorCodeMap.put(404, HTTP404);
			errorCodeMap.put(500, HTTP500);
		}

		/// <summary>
		/// Get error code object for given http status code from static error code list.
		/// Not checking the 1-800 http status codes here since the user can provide anything they want.
		/// </summary>
		/// <param name="errorCode"> http status code </param>
		/// <returns> HttpErrorCode object </returns>
		public static HttpErrorCodeConfig getStaticErrorCode(int errorCode)
		{
			// Exact codes take precedence, so 404 returns HTTP404 rather than the range entry.
			HttpErrorCodeConfig toReturn = errorCodeMap.get(errorCode);
			if (toReturn != null)
			{
				return toReturn;
			}

			// Both bounds are inclusive; codes outside 400..505 without an exact entry yield null.
			if (errorCode >= 400 && errorCode <= 505)
			{
				return HTTPRANGE;
			}

			return null;
		}

		/// <summary>
		/// Get HttpErrorCode instance for static range code {400-505}
		/// </summary>
		/// <returns></returns>
		public static HttpErrorCodeConfig getStaticErrorRange()
		{
			return HTTPRANGE;
		}

		public static bool isCapturingErrorURLs()
		{
			bool captureEnabled = false;
			// Only the exact-code entries are checked; the range entry is ignored here.
			foreach (HttpErrorCodeConfig errorStatusConfig in errorCodeMap.values())
			{
				if (errorStatusConfig.isCaptureURL())
				{
					captureEnabled = true;
					break;
				}
			}
			return captureEnabled;
		}

		/// <summary>
		/// Returns the current system level default capture url. The system level default doesn't get set
		/// until the controller pushes down the config to us.
		/// </summary>
		public static bool getDefaultDontCaptureURL()
		{
			return HttpErrorCodeConfig.defaultDontCaptureURL;
		}

		public static void setDefaultDontCaptureURL(bool defaultDontCaptureURL)
		{
			HttpErrorCodeConfig.defaultDontCaptureURL = defaultDontCaptureURL;
		}


		public HttpErrorCodeConfig(string errorMessage, int lowerBound, int upperBound, bool disabled) : this(errorMessage, lowerBound, upperBound, disabled, HttpErrorCodeConfig.CaptureURLSettings.CAPTURE_URL_USE_DEFAULT)
		{
		}

		/// <summary>
		/// @param errorMessage configured string for error message
		/// @param lowerBound the lower bound of this error
		/// @param upperBound the upper bound of this error, inclusive
		/// @param disabled error is disabled if true, enabled otherwise
		/// @param captureURL whether to capture URLs for errors.
		/// </summary>
		public HttpErrorCodeConfig(string errorMessage, int lowerBound, int upperBound, bool disabled, HttpErrorCodeConfig.CaptureURLSettings? captureURL)
		{
		  this.errorMessage = errorMessage;
		  this.lowerBound = lowerBound;
		  ub = upperBound;
		  this.disabled = disabled;
		  this.captureURL = captureURL;
		  // Only single-code configs get a prebuilt error object; ranges leave it null.
		  if (lowerBound == upperBound)
		  {
			httpErrorCodeObject = new HttpErrorCodeObject(this, Convert.ToString(lowerBound));
		  }
		}

		/// <summary>
		/// Check if a given http code is an error or not
		/// </summary>
		/// <param name="httpCode"> </param>
		/// <returns> true if error, false otherwise </returns>
		public virtual bool isError(int httpCode)
		{
			// Inclusive on both ends, e.g. 400..505 accepts 400 and 505 but not 506.
			if (lowerBound <= httpCode && httpCode <= ub)
			{
				return true;
			}
			return false;
		}

		public virtual string getErrorMessage()
		{
			return errorMessage;
		}

		public virtual int getLowerBound()
		{
			return lowerBound;
		}

		public virtual int getUpperBound()
		{
			return ub;
		}

		public virtual bool isDisabled()
		{
			return disabled;
		}

		public virtual HttpErrorCodeObject getHttpErrorCodeObject()
		{
			return httpErrorCodeObject;
		}

		/// <summary>
		/// Default value on whether we should capture the url and query strings
		/// and put it with the error that is produced from this code.
		/// </summary>
		public virtual bool isCaptureURL()
		{
			CaptureURLSettings? captureVal = this.captureURL;
			// A null setting means no capture, independent of the system default.
			if (captureVal == null)
			{
				return false;
			}
			switch (captureVal.Value)
			{
				case CaptureURLSettings.CAPTURE_URL_TRUE:
					return true;
				case CaptureURLSettings.CAPTURE_URL_FALSE:
					return false;
				case CaptureURLSettings.CAPTURE_URL_USE_DEFAULT:
					// USE_DEFAULT follows the static flag, so changing it affects every such
					// config at once.
					return !defaultDontCaptureURL;
				default:
					return false;
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("[httpErrorStatusConfig:");
			sb.Append("errorMessage='").Append(errorMessage).Append("'");
			sb.Append(", lowerBound=").Append(lowerBound);
			sb.Append(", upperBound=").Append(ub);
			sb.Append(", disabled=").Append(disabled);
			sb.Append(", captureURL=").Append(captureURL);
			sb.Append("]");
			return sb.ToString();
		}

		public enum CaptureURLSettings : int
		{
			CAPTURE_URL_TRUE = 0,
			CAPTURE_URL_FALSE = 1,
			CAPTURE_URL_USE_DEFAULT = 2,
		}
	}

}
