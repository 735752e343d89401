/*
 * Gives a writer one reusable StringBuilder with an initial capacity of 4096 characters and hands
 * that same builder to the WriterMaster to be flushed or discarded.
 */
using com.alvirel.ee.service.analytics.writer;
using com.alvirel.ee.util.csspecific;
using com.alvirel.ee.util.csspecific.collections;

using System.Text;


namespace com.alvirel.ee.service.analytics.workspace
{
    /// <summary>
    /// Creates a <seealso cref="Workspace"/> to stores builder object.
    /// </summary>
    public class LocalWorkspace : Workspace
    {

        private readonly StringBuilder sb;

        private readonly WriterMaster writerMaster;

        public LocalWorkspace(WriterMaster writerMaster)
        {
            sb = new StringBuilder(4096);
            this.writerMaster = writerMaster;
        }

        public virtual StringBuilder getStringBuilder()
        {
            return sb;
        }

        /// <summary>
        /// Returns whatever the WriterMaster reports for flushing this builder's contents.
        /// </summary>
        public virtual bool flushStringBuilder()
        {
            return writerMaster.flush(sb);
        }

        public virtual void discardStringBuilder()
        {
            writerMaster.discard(sb);
        }

    }

}
