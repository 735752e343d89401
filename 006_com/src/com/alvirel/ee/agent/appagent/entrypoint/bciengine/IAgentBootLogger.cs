using System;

namespace com.alvirel.ee.agent.appagent.entrypoint.bciengine
{
	/// <summary>
	/// The small logging surface the interceptor delegator uses while the agent boots.
	/// </summary>
	public interface IAgentBootLogger
	{
		void warn(string msg, Exception t);
		void warn(string msg);
	}
}
