using System;
using System.Text;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http
{
    /// <summary>
	/// Holds error code range related configuration data
	/// </summary>
	public class HttpErrorCodeConfig
	{
		public enum CaptureURLSettings
		{
			CAPTURE_URL_TRUE, CAPTURE_URL_FALSE, CAPTURE_URL_USE_DEFAULT
		}

		/// <summary>
		/// This is static and mutable, so setDefaultDontCaptureURL changes the behaviour of every
		/// config that uses CAPTURE_URL_USE_DEFAULT, including existing instances.
		/// </summary>
		private static bool DEFAULT_DONT_CAPTURE_URL = false; //default false.
		private static HttpErrorCodeConfig HTTP_ERROR_CODE_401 = new HttpErrorCodeConfig("Unauthorized", 401, 401, false, CaptureURLSettings.CAPTURE_URL_TRUE);
		private static HttpErrorCodeConfig HTTP_ERROR_CODE_404 = new HttpErrorCodeConfig("Page Not Found", 404, 404, false, CaptureURLSettings.CAPTURE_URL_TRUE);
		private static HttpErrorCodeConfig HTTP_ERROR_CODE_500 = new HttpErrorCodeConfig("Internal Server Error", 500, 500, false, CaptureURLSettings.CAPTURE_URL_TRUE);
		/// <summary>
		/// This is the catch-all range config. Its bounds differ, so it gets no precomputed
		/// HttpErrorCodeObject.
		/// </summary>
		private static HttpErrorCodeConfig HTTP_ERROR_CODE_ERROR = new HttpErrorCodeConfig("HTTP Error Code", 400, 505, false, CaptureURLSettings.CAPTURE_URL_USE_DEFAULT);
		private static readonly ADMap<int?, HttpErrorCodeConfig> staticErrorCodeMap;
        private readonly string errorMessage;
		private readonly int lowerBound;
		private readonly int upperBound;
		private readonly bool disabled;
		private readonly CaptureURLSettings? captureURL;

		private HttpErrorCodeObject httpErrorCodeObject;

        static HttpErrorCodeConfig()
        {
            staticErrorCodeMap = new ADHashMap<int?, HttpErrorCodeConfig>();
			staticErrorCodeMap.put(401, HTTP_ERROR_CODE_401);
			staticErrorCodeMap.put(404, HTTP_ERROR_CODE_404);
			staticErrorCodeMap.put(500, HTTP_ERROR_CODE_500);
        }

		/// <param name="errorCode">  http error code. Valid values are between [400 - 505] </param>
		/// <returns>  HttpErrorCodeConfig if error code matches configs, otherwise null </returns>
		public static HttpErrorCodeConfig getStaticErrorCode(int errorCode)
		{
			// Exact codes (401, 404, 500) win over the range. Any other code from 400 to 505 maps
			// to the shared range config. Everything else returns null.
			HttpErrorCodeConfig val = staticErrorCodeMap.get(errorCode);
			if (val != null)
			{
				return val;
			}
			else if (errorCode >= 400 && errorCode <= 505)
			{
				return HTTP_ERROR_CODE_ERROR;
			}
			return null;
		}

		public static HttpErrorCodeConfig getStaticErrorRange()
		{
			return HTTP_ERROR_CODE_ERROR;
		}

        public static bool isCapturingErrorURLs()
        {
            //check each error code config, until we find one that has enabled URL capture
            //It is unlikely that enabling will be different across error codes, but it
            //is possible, with how the RCS UI is implemented
            bool capture = false;
            // Only the exact-code configs are checked, never the range config. Assigning inside
            // the condition stops the loop at the first config that captures.
            foreach (HttpErrorCodeConfig codeConfig in staticErrorCodeMap.values())
            {
                if (capture = codeConfig.isCaptureURL())
                {
                    break;
                }
            }
            return capture;
        }

        public static bool getDefaultDontCaptureURL()
        {
            return DEFAULT_DONT_CAPTURE_URL;
        }

        public static void setDefaultDontCaptureURL(bool defaultDontCaptureURL)
        {
            DEFAULT_DONT_CAPTURE_URL = defaultDontCaptureURL;
        }

        public HttpErrorCodeConfig(string errorMessage, int lowerBound,
                               int upperBound, bool disabled) : this(errorMessage, lowerBound, upperBound, disabled, CaptureURLSettings.CAPTURE_URL_USE_DEFAULT)
        {
        }

        /// <param name="errorMessage"> </param>
        /// <param name="lowerBound"> </param>
        /// <param name="upperBound"> </param>
        /// <param name="disabled"> </param>
        public HttpErrorCodeConfig(string errorMessage, int lowerBound,
                               int upperBound, bool disabled, CaptureURLSettings? captureURL)
        {
            this.errorMessage = errorMessage;
            this.lowerBound = lowerBound;
            this.upperBound = upperBound;
            this.disabled = disabled;
            this.captureURL = captureURL;
            // Single-code configs keep one shared error object whose context is the code itself,
            // such as "404". Range configs leave this null.
            if (lowerBound == upperBound)
            {
                // use precomputed values for high frequency error codes
                this.httpErrorCodeObject = new HttpErrorCodeObject(this, Convert.ToString(lowerBound));
            }
        }

        /// <param name="httpCode"> </param>
        /// <returns> true if the input code is within the 2 bounds of this instance, else false </returns>
        public virtual bool isError(int httpCode)
        {
            // Both bounds are inclusive. For example, 400..505 accepts 505.
            return lowerBound <= httpCode && httpCode <= upperBound;
        }

        /// <returns> the errorMessage </returns>
        public virtual string getErrorMessage()
        {
            return errorMessage;
        }

        /// <returns> the lowerBound </returns>
        public virtual int getLowerBound()
        {
            return lowerBound;
        }

        /// <returns> the upperBound </returns>
        public virtual int getUpperBound()
        {
            return upperBound;
        }

        /// <returns> the disabled </returns>
        public virtual bool isDisabled()
        {
            return disabled;
        }

        /// <returns> the HttpErrorCodeObject </returns>
        public virtual HttpErrorCodeObject getHttpErrorCodeObject()
        {
            return httpErrorCodeObject;
        }

        public virtual bool isCaptureURL()
        {
            // A null captureURL, or a value outside the three listed settings, means no capture.
            if (this.captureURL != null)
            {
                switch (captureURL)
                {
                    case CaptureURLSettings.CAPTURE_URL_FALSE:
                        return false;
                    case CaptureURLSettings.CAPTURE_URL_TRUE:
                        return true;
                    case CaptureURLSettings.CAPTURE_URL_USE_DEFAULT:
                        return !DEFAULT_DONT_CAPTURE_URL;
                }
            }
            return false;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("HttpErrorCodeConfig");
            sb.Append("[errorMessage='").Append(errorMessage).Append('\'');
            sb.Append(", lowerBound=").Append(lowerBound);
            sb.Append(", upperBound=").Append(upperBound);
            sb.Append(", disabled=").Append(disabled);
            sb.Append(", captureURL=").Append(captureURL);
            sb.Append(']');
            return sb.ToString();
        }
    }
}
