using System.Threading;

namespace AlviRel.Agent.ASPdotNET {
	/// <summary>
	/// For internal use only. This keeps track of what thread is currently handling an Http request.
	/// </summary>
	internal class HttpContextThreadContext {
		private readonly object _syncRoot = new object();
		
		private int context_switches = 0;
		private Thread thread;

		/// <summary>
		/// Every call counts as a switch, even when the same thread is set again. The lock keeps
		/// the increment from losing counts under concurrent calls.
		/// </summary>
		public void SetCurrentThread(Thread thread) {
			lock (_syncRoot) {
				this.thread = thread;
				context_switches++;
			}
		}

		public int ContextSwitches {
			// Read without the lock, so the value may lag a concurrent SetCurrentThread.
			get { return context_switches; }
		}
	}
}
