using System;
using System.Runtime.CompilerServices;

namespace com.alvirel.ee.agent.appagent.entrypoint.bciengine
{
	/// <summary>
	/// Interface to register the Method interceptors with the BCI Engine.  There will be a number of interceptors
	/// to be registered like .NET, Servlet, RemoteInt etc.  
	/// Every interceptors may have certain requirements during their lifecycle for example:
	/// A PBD transaction may need to be suspended when an app agent is doing internal work like registering, polling Config Channel etc.
	/// Or a set of logging may only be done for a particular .NET entry point.  Any such methods can be placed in this interface and
	/// implemented by the MethodInterceptorDelegator.
	/// 
	/// The implementations of all MethodInterceptors should call the logger or the setter / getter methods in the Agent implementation
	/// instead of using the local Logger object.
	/// </summary>
	public interface IBaseMethodInterceptorDelegator
	{

	  // whether this interceptor is disabled
	  bool isDisabled();

	  /// <summary>
	  /// disable and enable switch this interceptor only; setAgentDisabled carries the agent-wide
	  /// flag.
	  /// </summary>
	  void disable();
	  void enable();

	  void setAgentDisabled(bool value);

	  /// <summary>
	  /// safeWarn takes a message and an exception, while safeError takes only the exception.
	  /// </summary>
	  void safeWarn(String msg,Exception t);
	  void setUsePrivilegedAction(bool usePrivilegedAction);
	  void safeError(Exception t);

	  /// <summary>
	  /// Replaces the IAgentBootLogger that this delegator logs through.
	  /// </summary>
	  void setLogger(IAgentBootLogger newLogger);
	}
}
