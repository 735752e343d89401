/*
 * Keeps static flags for logger capture. setDisableLoggerInterceptors stores the inverse of the
 * configuration's capture setting, so capture enabled in the config leaves the disabled flag
 * false.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{

	public class ErrorMonitorHelper
	{
        internal static bool isCaptureLoggerErrorAndFatalMessagesDisabled = false;

        internal static bool isSLF4JLoggingDisabled = false;

		internal static void setDisableLoggerInterceptors(com.alvirel.ee.controller.api.dto.ErrorConfiguration errorConfig)
		{
			isCaptureLoggerErrorAndFatalMessagesDisabled = !errorConfig.isCaptureLoggerErrorAndFatalMessages();
		}

	}

}
