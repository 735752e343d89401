/*
 * Lends a string builder, which is then either flushed, returning a flag, or discarded.
 */
using StringBuilder = System.Text.StringBuilder;

namespace com.alvirel.ee.service.analytics.workspace
{
	public interface Workspace
	{
		StringBuilder getStringBuilder();

		bool flushStringBuilder();

		void discardStringBuilder();
	}
}
