using System;

namespace com.alvirel.ee.agent.resolver
{
	/// <summary>
	/// Controller Information resolver interface.
	/// Resolves the launcher arguments, config file and the Node Info/Host info/guid into controller info structure.
	/// </summary>
	public interface IControllerInfoResolver : IResolver, com.alvirel.ee.util.csspecific.threads.IRunnableWrapper
	{
		ControllerInfo getControllerHostInfo();

		/// <summary>
		/// Memento of the resolved controller info.
		/// </summary>
		ControllerInfo.ControllerInfoMemento getControllerInfoMemento();
		
		/// <summary>
		/// True when resolution has only partly finished, as distinct from resolutionSucceeded.
		/// </summary>
		System.Boolean resolutionPartiallyCompleted();
	}
}
