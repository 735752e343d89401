using com.alvirel.ee.controller.api.constants;
using System;

namespace com.alvirel.ee.controller.api.dto
{
	/// <summary>
	/// Python error detection settings, with threshold levels taken from PythonErrorLevel.
	/// </summary>
	[Serializable]
	public class PythonErrorConfiguration : ErrorConfiguration, RalbevelSerializable
	{
		private const long serialVersionUID = 1L;

		private bool detectPythonErrors;
		private PythonErrorLevel? errorThreshold;

		public virtual bool isDetectPythonErrors()
		{
			return detectPythonErrors;
		}

        public virtual void setDetectPythonErrors(bool detectPythonErrors)
        {
            this.detectPythonErrors = detectPythonErrors;
        }

		public virtual PythonErrorLevel? getErrorThreshold()
		{
			return errorThreshold;
		}

		public virtual void setErrorThreshold(PythonErrorLevel? errorThreshold)
		{
			this.errorThreshold = errorThreshold;
		}

		/// <summary>
		/// Default: detection on, threshold at ERROR, and logged error messages mark the
		/// transaction as an error.
		/// </summary>
		public static PythonErrorConfiguration getDefaultValue()
		{
			PythonErrorConfiguration conf = new PythonErrorConfiguration();
			conf.setDetectPythonErrors(true);
			conf.setErrorThreshold(PythonErrorLevel.ERROR);

			// the default value for this is set to true because all error detection / marking transactions as error out of the box should be seamless.
			conf.setMarkTransactionAsErrorOnErrorMessageLog(true);
			return conf;
		}
	}
}
