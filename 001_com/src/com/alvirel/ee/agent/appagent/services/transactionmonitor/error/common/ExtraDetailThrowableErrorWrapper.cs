namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	using IThrowableErrorObject = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger.IThrowableErrorObject;

	/// <summary>
	/// An <seealso cref="IThrowableErrorObject"/> that wraps another error and adds a special string to the
	/// front of the exception trace. This is useful when we want to convey some extra
	/// information out on the exception trace, such as a way to differentiate errors that are actually inbound
	/// from those that are outbound.
	/// </summary>
	public class ExtraDetailThrowableErrorWrapper : ThrowableErrorObjectWrapper
	{
		private readonly string detailPrefix;

		public ExtraDetailThrowableErrorWrapper(IThrowableErrorObject wrappedError, string detailPrefix) : base(wrappedError)
		{
			this.detailPrefix = detailPrefix;
		}

		public override string getMessagesForStackTrace()
		{
			// If the wrapped object is not an IThrowableErrorObject there is no trace text to
			// prefix, so null is returned and the prefix is dropped.
			if ((object)errorObject is IThrowableErrorObject)
			{
				// The prefix goes first with no separator, so any spacing has to be part of
				// detailPrefix.
				return detailPrefix + ((IThrowableErrorObject)(object)errorObject).getMessagesForStackTrace();
			}
			return null;
		}
	}

}
