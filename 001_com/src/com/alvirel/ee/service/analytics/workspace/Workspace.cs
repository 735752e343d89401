using System.Text;

namespace com.alvirel.ee.service.analytics.workspace
{

    /// <summary>
    /// Scratch text buffer; getStringBuilder gives the buffer, then flushStringBuilder or
    /// discardStringBuilder ends its use.
    /// </summary>
    public interface Workspace
    {
        /// <returns> a resettable StringBuilder. User is responsible for setting its capacity and zeroing it out. </returns>
        StringBuilder getStringBuilder();

        /// <summary>
        /// Reports through its bool result whether the flush succeeded.
        /// </summary>
        bool flushStringBuilder();

        void discardStringBuilder();
    }
}
