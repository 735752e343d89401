/*
 * Writes the opening and closing parts of one transaction's JSON event into the workspace string
 * builder. start clears any leftover text, writes the event and segment timestamps and opens a
 * single segment. commit closes that segment and adds the application, request GUID, optional
 * parent GUID and transaction fields. It then flushes the builder and discards it on every path.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.service.analytics.common;
using com.alvirel.ee.service.analytics.workspace;
using System;
using System.Text;

namespace com.alvirel.ee.service.analytics.collector {
    public class HeaderFooterSpy : AbstractSpy {

        internal readonly ILogger logger;
        internal readonly string applicationGuidFragment;

        /// <summary>
        /// The fixed application fields are built once and end with the "requestGUID" key, so
        /// commit only appends the GUID value after it.
        /// </summary>
        public HeaderFooterSpy(ILogger logger, string applicationName, string applicationId) {
            this.logger = logger;

            StringBuilder builder = new StringBuilder();
            builder.Append("\"application\":");
            appendNullable(builder, applicationName);
            builder.Append(",\"applicationId\":");
            appendNullable(builder, applicationId);
            builder.Append(",\"requestGUID\":");
            this.applicationGuidFragment = builder.ToString();
        }

        internal virtual void start(Workspace workspace, ICurrentTransactionContext ctc) {
            var stringBuilder = workspace.getStringBuilder();
            // A non-empty builder at start holds text from an earlier transaction, so it is
            // discarded before the new event begins.
            if (stringBuilder.Length != 0) {
                logger.Warn("String builder is not empty. This is probably because of lingering data from a previous transaction. Old data will be wiped clean");
                this.abort(workspace);
            }

            // The same formatted start time serves as both eventTimestamp and segmentTimestamp.
            long startTime = ctc.getStartTime();
            var transactionStartTime = Util.DATE_TIME_FORMATTER.format(startTime);
            stringBuilder.Append("\n{\n\"eventTimestamp\":\"");
            stringBuilder.Append(transactionStartTime);
            stringBuilder.Append("\",\n\"segments\":[{\n"); // Start Single-Segment for now
            stringBuilder.Append("\"segmentTimestamp\":\"");
            stringBuilder.Append(transactionStartTime).Append('\"');
            stringBuilder.Append(",\"isContinuingAsyncTransaction\":");
            appendNullable(stringBuilder, ctc.isAsync());
        }

        internal virtual bool commit(ICurrentTransactionContext context, Workspace workspace) {
            try {
                var stringBuilder = workspace.getStringBuilder();
                // An empty builder gets no closing text, but the flush is still attempted.
                if (stringBuilder.Length > 0) {
                    stringBuilder.Append("\n}],\n"); // End Single-Segment for now
                    stringBuilder.Append(applicationGuidFragment);
                    appendNullable(stringBuilder, context.getRequestGUID());

                    var parentTxGuid = context.getParentTransactionGUID();
                    if (parentTxGuid != null) {
                        stringBuilder.Append(",\"parentGUID\":");
                        AbstractSpy.escapeAndAppendNullable(stringBuilder, parentTxGuid);
                    }

                    var tx = context.getTransaction();
                    if (tx != null) {
                        stringBuilder.Append(",\"transactionName\":");
                        appendNullable(stringBuilder, tx.getInternalName());
                        stringBuilder.Append(",\"transactionId\":");
                        // The transaction id is appended without quoting or escaping, unlike the
                        // other values.
                        stringBuilder.Append(tx.getId());
                    }
                    stringBuilder.Append("\n}\n");
                }
                // Returns the flush result. An exception is logged and gives false, and the
                // finally block discards the builder on every path, so the next transaction starts
                // empty.
                return workspace.flushStringBuilder();
            }
            catch (Exception e) {
                logger.Error(e, "Error occurred while flushing collected information");
            }
            finally {
                workspace.discardStringBuilder();
            }
            return false;
        }

        internal virtual void abort(Workspace workspace) {
            workspace.discardStringBuilder();
        }
    }
}
