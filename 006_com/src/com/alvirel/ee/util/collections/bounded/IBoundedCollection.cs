/*
 * A size-limited collection whose limit, overflow policy and 80 percent warning can each be
 * changed through setters.
 */
namespace com.alvirel.ee.util.collections.bounded
{
	public interface IBoundedCollection
	{
		int getCurrentSize();
		void _resize(int newLimit);

		void setNewUpperBound(int newUpperBound);
		void setNewPolicy(BoundsPolicy? policy);
		SharedBoundsEnforcer getBoundsEnforcer();
		void setShouldIssue80PercentWarning(bool shouldIssue80PercentWarning);
	}
}
