/*
 * Holds a provider that is assigned once after construction, so the factory can be handed out
 * before its real provider exists. Get forwards to that provider.
 */
using System;
using AlviRel.Common;

namespace dagger.@internal
{
	/// <summary>A <seealso cref="Factory" /> that can have its factory set.</summary>
	/// <param name="<T>">The type of element returned by this factory.</param>
	internal sealed class DelegateFactory<T> : Factory<T>, AlviRel.Common.IServiceProvider<T>
	{
		private AlviRel.Common.IServiceProvider<T> _delegate;

		public T Get()
		{
			if (_delegate == null)
			{
				// Calling Get before a delegate is set fails rather than returning a default.
				throw new System.InvalidOperationException();
			}
			return _delegate.Get();
		}

		[System.Obsolete]
		public void setDelegatedProvider(AlviRel.Common.IServiceProvider<T> @delegate)
		{
			setDelegate(this, @delegate);
		}

		public static void setDelegate(AlviRel.Common.IServiceProvider<T> delegateFactory, AlviRel.Common.IServiceProvider<T> @delegate)
		{
			Preconditions.checkNotNull(@delegate);
			// The cast throws if the first argument is not a DelegateFactory.
			DelegateFactory<T> asDelegateFactory = (DelegateFactory<T>) delegateFactory;
			// A second assignment is rejected, so the delegate can be set only once.
			if (asDelegateFactory._delegate != null)
			{
				throw new System.InvalidOperationException();
			}
			asDelegateFactory._delegate = @delegate;
		}

		internal AlviRel.Common.IServiceProvider<T> getDelegate()
		{
			return Preconditions.checkNotNull(_delegate);
		}
	}
}
