namespace com.alvirel.ee.controller.api.dto
{
	/// <summary>
	/// Marks configuration objects whose changes are recorded in the controller's audit trail.
	/// </summary>
	public interface Auditing
	{
	}
}
