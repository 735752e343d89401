/*
 * The ways a bounded collection can react when its size bound is exceeded.
 */
namespace com.alvirel.ee.util.collections.bounded
{
	public enum BoundsPolicy
	{
		WARN_IF_BOUND_EXCEEDED,
		SILENT_FAIL_BOUND_EXCEEDED,
		EXCEPTION_IF_BOUND_EXCEEDED,
		CALL_ACTION_IF_BOUND_EXCEEDED
	}
}
