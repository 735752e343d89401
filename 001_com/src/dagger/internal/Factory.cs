namespace dagger.@internal
{
	/// <summary>
	/// A provider made by the generated *_Factory classes; Get builds or hands out the instance.
	/// </summary>
	public interface Factory<out T> : AlviRel.Common.IServiceProvider<T>
	{
	}
}
