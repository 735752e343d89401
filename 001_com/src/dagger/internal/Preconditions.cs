namespace dagger.@internal
{
	/// <summary>
	/// Null checks used by the generated factories and injectors.
	/// </summary>
	internal static class Preconditions
	{
		public static T checkNotNull<T>(T reference)
		{
			if (reference == null)
			{
				throw new System.NullReferenceException();
			}
			return reference;
		}

		public static T checkNotNull<T>(T reference, string errorMessage)
		{
			if (reference == null)
			{
				throw new System.NullReferenceException(errorMessage);
			}
			return reference;
		}
	}
}
