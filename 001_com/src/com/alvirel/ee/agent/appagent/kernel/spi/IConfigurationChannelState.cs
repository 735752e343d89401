namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    /// <summary>
	/// Represents a "state" that a configuration channel can be in.  A state is where the configuration channel
	/// is executing in a particular phase, like beginning registration.  This includes potentially waiting, such
	/// as waiting for a call to return from the controller service.
	/// <para>
	/// States are the way that the configuration channel unifies its activity.  Each phase of the channel is a
	/// particular state, and the channel transitions through those states until it enters a final state, one
	/// that will do no work.
	/// </para>
	/// <para>
	/// The <code>nextTransition</code> method is the key to this mechanism.  The method takes a
	/// configuration channel context, which includes the current state, which is always the state on which
	/// the method is called.  The method executes as necessary on the state, such as initiating a registration.
	/// Rather than returning the next state, the method sets the next
	/// state into the provided context.
	/// </para>
	/// </summary>
	/// <seealso> IConfigurationChannelContext </seealso>
	/// <seealso> ConfigurationChannelContext </seealso>
	/// <seealso> ConfigurationChannel </seealso>
	/// <seealso> ConfigurationChannelCommunicator
	/// @since 3.8.0 </seealso>
	public interface IConfigurationChannelState
    {
        /// <summary>
        /// Transition from the current state to the next state.  The next state is put into the provided context. </summary>
        /// <param name="context"> the configuration channel context.  This is the current state on which this method was called,
        /// with the next state, which will get set into the context by this transition method. </param>
        void nextTransition(IConfigurationChannelContext context);
    }
}
