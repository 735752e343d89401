/*
 * Supplies a protected shared sentinel object, UNINITIALIZED, for derived classes.
 */
namespace dagger.@internal
{
	internal abstract class DoubleCheck
	{
		protected static readonly object UNINITIALIZED = new object();
	}
}
