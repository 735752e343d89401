/*
 * Extends the agent system properties with a relative socket directory path under logs.
 */
using System.IO;

namespace com.alvirel.ee.agent.resolver
{
	public class ProxySystemProperties : AgentSystemProperties
	{
		/// <summary>
		/// Path.Combine uses the platform's separator, and the path resolves against the working
		/// directory.
		/// </summary>
		public static readonly string IPC_SOCKET_DIR = Path.Combine("logs", "sockets");

		public ProxySystemProperties(AlviRel.Log.ILogger logger) : base(logger)
		{
		}
	}
}
