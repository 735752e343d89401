namespace dagger.@internal
{

	/// <summary>Static utility methods for creating and working with <seealso cref="MembersInjector member injectors" />.</summary>
	internal static class MembersInjectors
	{
		/// <summary>
		/// Calls the {@code
		/// injector} 's <seealso cref="MembersInjector#injectMembers" /> method for the {@code instance} argument,
		/// then returns the instance. This allows you to inject an instance expression inline.
		/// </summary>
		public static T injectMembers<T>(MembersInjector<T> membersInjector, T instance)
		{
			// Injects into the given object and hands back the same reference, so a new expression
			// can be wrapped inline.
			membersInjector.injectMembers(instance);
			return instance;
		}

		/// <summary>Returns a <seealso cref="MembersInjector" /> which performs no operation.</summary>
		public static MembersInjector<T> noOp<T>()
		{
			return NoOpMembersInjector<T>.INSTANCE;
		}

		public class NoOpMembersInjector<T> : MembersInjector<T>
		{
			/// <summary>
			/// One shared instance per T is enough because the injector holds no state.
			/// </summary>
			public static NoOpMembersInjector<T> INSTANCE = new NoOpMembersInjector<T>();
			public void injectMembers(T instance)
			{
				// The null check is the only work this injector does.
				Preconditions.checkNotNull(instance, "Cannot inject members into a null reference");
			}
		}
	}
}
