/*
 * Operation states with implicit ordinals running from PENDING as 0 to MARKED_AS_TIMEDOUT as 7.
 */
namespace com.alvirel.ee.controller.api.constants
{
	public enum AppAgentOperationStatus
	{

		PENDING,
		IN_PROGRESS,
		MARKED_AS_CANCELLED,
		CANCELLED,
		SUCCESSFUL,
		FAILED,
		TIMEDOUT,
		MARKED_AS_TIMEDOUT
	}

}
