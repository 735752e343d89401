/*
 * Static helpers for request segment data. One builds an RSD summary from its log messages or a
 * fallback reason, one drops invalid exit calls and detaches them from their call elements, and a
 * nested task resets a RequestSegmentDataQueue's size when run.
 */
using System;
using System.Text;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.controller.api.dto;
using AlviRel.Log;
using com.alvirel.instrumentation.sdk;

namespace com.alvirel.ee.agent.appagent.services.snapshot.rsd
{
    public class RequestSegmentDataUtils
	{
		private const int MAX_MESSAGE_SIZE = 256;
		
		/// <summary>
		/// Joins the log message values and adds them to the existing summary. When there are no
		/// log messages, the reason is used only if the summary is empty. Example: summary "
		/// Timeout " with messages "a" and "b" gives "Timeout - ab".
		/// </summary>
		public static void setRSDSummaryMessage(RequestSegmentData rsd, string reason) {
			NameValuePair[] logMessages = rsd.getLogMessages();
			if (logMessages != null && logMessages.Length != 0) {
				StringBuilder sb = new StringBuilder(MAX_MESSAGE_SIZE);
				foreach (NameValuePair nvp in logMessages) {
					sb.Append(nvp.getValue());
					// The length is checked after each append, so the text can pass 256 characters
					// by the size of the last value before "..." is added and the loop stops.
					if (sb.Length > MAX_MESSAGE_SIZE) {
						sb.Append("...");
						break;
					}
				}
				
				StringBuilder summaryBuilder = new StringBuilder();
				string existingSummary = rsd.getSummary();
				if (existingSummary != null) {
					existingSummary = existingSummary.Trim();
				}
				string newMessage = sb.ToString().Trim();
				summaryBuilder.Append(existingSummary);
				if (!StringOperations.isEmpty(existingSummary) && newMessage.Length > 0) {
					summaryBuilder.Append(" - ");
				}
				summaryBuilder.Append(sb.ToString());
				rsd.setSummary(summaryBuilder.ToString());
			} else if (StringOperations.isEmpty(rsd.getSummary())) {
				rsd.setSummary(reason);
			}
		}

		/// <summary>
		/// Filters out invalid exit calls
		/// </summary>
		/// <param name="exitCalls">list of exit calls to filter (and possible remove from call elements) </param>
        public static SnapshotExitCall[] filterInvalidExitCalls(SnapshotExitCall[] exitCalls, ILogger logger)
        {
            List<SnapshotExitCall> filteredList = new List<SnapshotExitCall>(exitCalls.Length);
            for (int i = 0; i < exitCalls.Length; i++)
            {
                SnapshotExitCall exitCall = exitCalls[i];
                if (exitCall.isValid())
                {
                    filteredList.Add(exitCall); 
                }
                else
                {
                    if (exitCall.getCallElement() != null)
                    {
                        exitCall.getCallElement().removeExitCall(exitCall, logger);
                    }
                }
            }
            return filteredList.ToArray();
        }
		
		/// <summary>
		/// Keeps the queue given at construction, and run only calls that queue's resetSize.
		/// </summary>
		protected internal class QueueSizeResetTask : IAgentRunnable {
			private readonly RequestSegmentDataQueue rsdQueue = null;
			
			public QueueSizeResetTask(RequestSegmentDataQueue rsdQueue) {
				this.rsdQueue = rsdQueue;
			}
			
			public virtual void run() {
				rsdQueue.resetSize();
			}
		}
	}
}
