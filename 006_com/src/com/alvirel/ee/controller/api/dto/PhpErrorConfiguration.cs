using com.alvirel.ee.controller.api.constants;
using System;

namespace com.alvirel.ee.controller.api.dto
{
	/// <summary>
	/// PHP error detection settings, with threshold levels taken from PhpErrorLevel.
	/// </summary>
	[Serializable]
	public class PhpErrorConfiguration : ErrorConfiguration, RalbevelSerializable
	{
		private const long serialVersionUID = 1L;

		private bool detectPhpErrors;
		private PhpErrorLevel? errorThreshold;

		/// <summary>
		/// Default: detection on, threshold at ERROR, and logged error messages mark the
		/// transaction as an error.
		/// </summary>
		public static PhpErrorConfiguration getDefaultValue()
		{
			PhpErrorConfiguration conf = new PhpErrorConfiguration();
			conf.setDetectPhpErrors(true);
			conf.setErrorThreshold(PhpErrorLevel.ERROR);

			// the default value for this is set to true because all error detection / marking transactions as error out of the box should be seamless.
			conf.setMarkTransactionAsErrorOnErrorMessageLog(true);
			return conf;
		}

        public virtual void setDetectPhpErrors(bool detectPhpErrors)
        {
            this.detectPhpErrors = detectPhpErrors;
        }

		public virtual void setErrorThreshold(PhpErrorLevel? errorThreshold)
		{
			this.errorThreshold = errorThreshold;
		}

		public virtual bool isDetectPhpErrors()
		{
			return detectPhpErrors;
		}

		public virtual PhpErrorLevel? getErrorThreshold()
		{
			return errorThreshold;
		}
	}
}
