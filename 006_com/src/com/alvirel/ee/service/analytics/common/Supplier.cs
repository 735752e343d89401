using StringBuilder = System.Text.StringBuilder;

namespace com.alvirel.ee.service.analytics.common
{
	public interface Supplier<I>
	{
		/// <summary>
		/// Returns an instance of I.
		/// </summary>
		I get();
	}
}
