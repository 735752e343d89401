/*
 * Builds one JSON event for an exit call on a continuing async transaction and hands it to the
 * workspace. The event holds a single segment that carries the exit-call metrics from exitCallSpy
 * and the tier/node fragment from transactionSpy. After the segment come the application and
 * request identifiers, plus the business transaction's name and id when one is given. The
 * workspace builder is taken first, flushed only once the text is complete, and discarded in every
 * case.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.service.analytics.workspace;

namespace com.alvirel.ee.service.analytics.collector
{
	internal class DotNetSpyMaster : SpyMaster
	{
		public DotNetSpyMaster(object tag, ILogger logger, Workspace workspace, HeaderFooterSpy headerFooterSpy, TransactionSpy transactionSpy, UserDataSpy userDataSpy, ServletSpy servletSpy, IList<IAgentScheduledFuture> sinkWriterTask) : base(tag, logger, workspace, headerFooterSpy, transactionSpy, userDataSpy, servletSpy, sinkWriterTask)
		{
		}
		
		public void addExitCall(IExitCall exitCall, string requestGuid, AgentBusinessTransaction bt)
	    {

		    try
		    {
			    StringBuilder sb = workspace.getStringBuilder();

			    //This would come out as "2014-05-23T22:41:23.042+0000".
			    long curTime = ClockUtils.getCurrentTime();
			    // One timestamp serves both eventTimestamp and segmentTimestamp, so the two always
			    // match.
			    string tsNow = common.Util.DATE_TIME_FORMATTER.format(curTime);

			    sb.Append("\n{\n");
			    sb.Append("\"eventTimestamp\":\"");
				sb.Append(tsNow);
				sb.Append("\",\n");

			    sb.Append("\"segments\":[{\n");
			    sb.Append("\"segmentTimestamp\":\"");
			    sb.Append(tsNow);
			    sb.Append("\"");

				sb.Append(",\"isContinuingAsyncTransaction\":");
				sb.Append("true");

				// Accumulate, spy and clear run in that order, so the shared exitCallSpy writes
				// only this call and holds nothing afterwards.
				exitCallSpy.accumulate(exitCall);

			    exitCallSpy.spy(sb);

				exitCallSpy.clear();
	     
				AbstractSpy.appendArrayElement(sb);
			    sb.Append(transactionSpy.tierNodeFragment);
				sb.Append(",\"entryPoint\":");
				AbstractSpy.appendNullable(sb, false);

				if(bt != null)
				{
					// The segment id is appended as raw text, with no quoting.
					sb.Append(",\"uniqueSegmentId\":").Append(bt.getUniqueSegmentId());
				}

			    sb.Append("\n}],\n");

			    sb.Append(headerFooterSpy.applicationGuidFragment);

			    // The request GUID value is written directly after the application GUID fragment,
			    // with no separator added here.
			    AbstractSpy.appendNullable(sb, requestGuid);
			    if(bt != null)
			    {
				    sb.Append(",\"transactionName\":");
				    AbstractSpy.appendNullable(sb, bt.getInternalName());

				    sb.Append(",\"transactionId\":");
				    sb.Append(bt.getId());
			    }

			    sb.Append("\n"); //append new line so we can make the buffer predictable in unit test
			    sb.Append("}\n");

			    // If any earlier step throws, this flush is skipped and the exception is only
			    // logged. The finally block then discards the partial text.
			    workspace.flushStringBuilder();
		    } catch (Exception e)
		    {
			    logger.Error(e, $"Exception occurred while creating segment for async exit call: {e.Message}");
		    } finally
		    {
			    workspace.discardStringBuilder();
		    }

	    }
	}
}
