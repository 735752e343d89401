using System.Threading;
using AlviRel.Log;

namespace com.alvirel.ee.agent.util
{
	/// <summary>
	/// Provides a convenience method for clearing multiple thread locals for a specified thread
	/// </summary>
	public class ClearableThreadLocalHelper
	{
		/// <param name="thread"> - thread instance to clear thread locals from </param>
		/// <param name="logger"> - logger instance that can provide debug information during the clear method </param>
		/// <param name="threadLocals"> - a listing of thread locals to clear </param>
		public static void clearAllAlviRelThreadLocalsForThread(Thread thread, AlviRel.Log.ILogger logger, params IClearableThreadLocal[] threadLocals)
		{
			// Not supported on .NET
		}
	}
}
