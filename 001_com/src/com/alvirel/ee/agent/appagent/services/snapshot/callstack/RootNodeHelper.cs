/*
 * Picks, once per process, the agent entry class name that marks a call-stack root, and builds one
 * shared interceptor root node from it and the entry method. The static constructor runs before
 * either property is read, so both properties return that same instance.
 */
using AlviRel.Log;
using System;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
	public class RootNodeHelper
	{
		private class MeeRootNode : RootNode
		{
			public MeeRootNode(string entryMethod, RootNodeType? type) : base(_agentEntryClass, entryMethod, type)
			{
			}

			/// <summary>
			/// A frame matches if its class is either known entry class, not just the chosen one,
			/// and its method equals the entry method, compared case-sensitively.
			/// </summary>
			public override bool isMatch(string className, string methodName)
			{
				return (className == NormalMeeClass || className == MsCorLibMeeClass) && getEntryMethod().Equals(methodName);
			}
		}

		public const string NormalMeeClass = "AlviRel.Agent.MethodExecutionEnv";
		public const string MsCorLibMeeClass = "AlviRel.Agent.MSCORLIb.MethodExecutionEnvironment";
		public const string AgentEntryMethod = "MethodBegin";
		public const string AgentDispatchMethod = "Dispatch";

		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.RootNodeHelper");

		private static readonly string _agentEntryClass;
		private static readonly RootNode _interceptorRootNode;

		static RootNodeHelper()
		{
			// The core-library class is chosen only when that type exists in the core assembly,
			// the environment variable does not hold the developer value, and full no-dependency
			// mode is on.
			if (typeof(object).Assembly.GetType(MsCorLibMeeClass) != null && Environment.GetEnvironmentVariable("AlviRel_InternalOnly_Build_Allowed_Not_For_Customers") != "DeveloperComputer" && com.alvirel.ee.agent.appagent.kernel.DotNetAgent.Configuration.ProfilerOnFullNoDependencyMode)
			{
				Log.Info("Default root node class set to AlviRel.Agent.MSCORLIb.MethodExecutionEnvironment");
				_agentEntryClass = MsCorLibMeeClass;
			}
			else
			{
				Log.Info("Default root node class set to AlviRel.Agent.MethodExecutionEnv");
				_agentEntryClass = NormalMeeClass;
			}

			_interceptorRootNode = new MeeRootNode(AgentEntryMethod, RootNodeType.INTERCEPTOR);
		}

		public static RootNode FastInterceptorRootNode
		{
			get
			{
				return _interceptorRootNode;
			}
		}

		public static RootNode InterceptorRootNode
		{
			get
			{
				return _interceptorRootNode;
			}
		}
	}
}
