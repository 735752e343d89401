using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.transactiondefinition.config {
	public class OOTBCustomExitPoints {
		/// <summary>
		/// This returns a unique id for the custom exit part.
		/// </summary>
		public static int getNewCustomExitDefId() {
			// The counter starts at -1 and is decremented after each read, so ids run -1, -2, -3
			// and stay negative.
			return lastIssuedCustomExitDefId.getAndDecrement();
		}

		/// <summary>
		/// Shared by all callers; the atomic counter keeps ids unique across threads.
		/// </summary>
		private static readonly IAgentAtomicInteger lastIssuedCustomExitDefId = new AgentAtomicIntegerImpl( -1 );
	}
}
