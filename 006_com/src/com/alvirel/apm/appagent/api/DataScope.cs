/*
 * Data targets that addSnapshotData accepts as a set of scopes.
 */
namespace com.alvirel.apm.appagent.api
{
	public enum DataScope
	{
	  SNAPSHOTS = 0,
	  ANALYTICS = 1
	}
}
