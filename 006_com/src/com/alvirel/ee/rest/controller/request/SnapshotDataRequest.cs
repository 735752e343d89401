/*
 * Turns request segment objects into a protobuf `RequestSegmentDataList` under
 * "request-segment-data". Every segment is stamped with this request's component, node and
 * application IDs. Each segment's transaction snapshot is wrapped with its caller stack and call
 * graph, serialized, gzip-compressed and stored with its uncompressed length. Machine snapshot
 * bytes are added to the payload as given. The response-side constructor reads STATUS and "Status
 * Message" from the reply and only logs the outcome. The back-off helper and the error counter are
 * static and shared by every snapshot request.
 */
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.csspecific.atomic;
using AlviRel.Utils.Communication;
using System.IO.Compression;
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using Google.Protobuf;
using AlviRel.Controller_api.Communication.Http;

using com.alvirel.ee.controller.api.dto;


using AlviRel.Log;
using AlviRel.Shared.Communication.protobuf;
using System.IO;
using Com.Ralbevel.Ee.Dto.Pb;
using Alvirel.Pb.Common;

namespace com.alvirel.ee.rest.controller.request
{

    internal class SnapshotDataRequest : AProtoBufControllerRequest, ISnapshotDataRequest
    {
        private const int SNAPSHOT_DATA_MAX_CALLS_BETWEEN_ATTEMPTS = 5;
        private const int SNAPSHOT_DATA_ERROR_LIMIT = 5;
        /// <summary>
        /// Static, so the back-off decision is shared by all snapshot data requests.
        /// </summary>
        private static readonly ConnectionBackOffHelper backOffHelper = new ConnectionBackOffHelper(SNAPSHOT_DATA_MAX_CALLS_BETWEEN_ATTEMPTS, SNAPSHOT_DATA_ERROR_LIMIT);

        /// <summary>
        /// One counter for all instances, read and changed only through the four overridden hooks
        /// at the end.
        /// </summary>
        private static readonly IAgentAtomicInteger snapshotDataErrorCount = new AgentAtomicIntegerImpl(0);

        /// <summary>
        /// Set only by the request constructor; an instance built from a response keeps 0.
        /// </summary>
        private readonly long _componentId;

        //Constructors 
        public SnapshotDataRequest(ILogger logger, HttpCommunicator controller, string machineId, string accountKey, string nodeIdString, string applicationId, long componentId) : base(controller, machineId, accountKey, nodeIdString, applicationId, "snapshotdata_PB_", logger)
        {
            _componentId = componentId;
        }


        public SnapshotDataRequest(IHttpExecutionResponse resp, ILogger logger) : base(resp, logger)
        {

            // The response check only logs; a failed status throws nothing and changes no state
            // here.
            checkSnapshotDataResponse(Payload);
        }

        /// <summary>
        /// Each setter begins by calling `CreatePayload`. Every string field gets an empty string
        /// in place of null, because protobuf string fields reject null. Repeated and map fields
        /// are filled in place by `ProtobufPayloadHelper`.
        /// </summary>
        public virtual void setRequestSegmentData(ICollection<com.alvirel.ee.controller.api.dto.transactionmonitor.RequestSegmentData> segments)
        {
            CreatePayload();
            Com.Ralbevel.Ee.Dto.Pb.RequestSegmentDataList protoSegDataList = new Com.Ralbevel.Ee.Dto.Pb.RequestSegmentDataList();

            foreach (com.alvirel.ee.controller.api.dto.transactionmonitor.RequestSegmentData dtoSegData in segments)
            {
                Com.Ralbevel.Ee.Dto.Pb.RequestSegmentData pbSegData = new Com.Ralbevel.Ee.Dto.Pb.RequestSegmentData();
                pbSegData.ApplicationComponentId = _componentId;
                // `NodeIdString` is parsed for each segment: null gives 0, and text that is not a
                // number throws `FormatException`.
                pbSegData.ApplicationComponentNodeId = System.Convert.ToInt64(NodeIdString);
                pbSegData.ApplicationId = ApplicationId;

                // The helper writes into the message's own collection object, which already
                // exists, so nothing is assigned back.
                ProtobufPayloadHelper.Convert(pbSegData.BusinessData, dtoSegData.getBusinessData());

                pbSegData.BusinessTransactionId = dtoSegData.getBusinessTransactionId();

                pbSegData.CallChain = dtoSegData.getCallChain() != null ? dtoSegData.getCallChain() : string.Empty;

                ProtobufPayloadHelper.Convert(pbSegData.Cookies, dtoSegData.getCookies());

                pbSegData.CpuTimeTakenInMilliSecs = dtoSegData.getCpuTimeTakenInMilliSecs();

                pbSegData.CriticalThreshold = dtoSegData.getCriticalThreshold() != null ? dtoSegData.getCriticalThreshold() : string.Empty;

                pbSegData.DeepDivePolicy = dtoSegData.getDeepDivePolicy() != null ? dtoSegData.getDeepDivePolicy() : string.Empty;

                pbSegData.DelayedDeepDiveOffSet = dtoSegData.getDelayedDeepDiveOffSet();

                pbSegData.DiagnosticSessionGUID = dtoSegData.getDiagnosticSessionGUID() != null ? dtoSegData.getDiagnosticSessionGUID() : string.Empty;

                ProtobufPayloadHelper.Convert(pbSegData.ErrorDetails, dtoSegData.getErrorDetails());

                pbSegData.ErrorIDs.AddRange(dtoSegData.getErrorIDs());

                pbSegData.ErrorSummary = dtoSegData.getErrorSummary() != null ? dtoSegData.getErrorSummary() : string.Empty;

                pbSegData.ExitCallsDataTruncationMessage = dtoSegData.getExitCallsDataTruncationMessage() != null ? dtoSegData.getExitCallsDataTruncationMessage() : string.Empty;

                pbSegData.HasDeepDiveData = dtoSegData.isHasDeepDiveData();
                pbSegData.Archived = dtoSegData.isArchived();
                pbSegData.Async = dtoSegData.isAsync();
                pbSegData.DelayedDeepDive = dtoSegData.isDelayedDeepDive();
                pbSegData.ErrorOccured = dtoSegData.isErrorOccured();
                pbSegData.ExitCallsDataTruncated = dtoSegData.isExitCallsDataTruncated();
                pbSegData.FirstInChain = dtoSegData.isFirstInChain();
                pbSegData.UnresolvedCallInCallChain = dtoSegData.isUnresolvedCallInCallChain();

                ProtobufPayloadHelper.Convert(pbSegData.HttpHeaders, dtoSegData.getHttpHeaders());

                ProtobufPayloadHelper.Convert(pbSegData.HttpParameters, dtoSegData.getHttpParameters());

                pbSegData.HttpSessionID = dtoSegData.getHttpSessionID() != null ? dtoSegData.getHttpSessionID() : string.Empty;

                pbSegData.Id = dtoSegData.getId();

                pbSegData.LocalID = dtoSegData.getLocalID();

                pbSegData.LocalStartTime = dtoSegData.getLocalStartTime();

                ProtobufPayloadHelper.Convert(pbSegData.LogMessages, dtoSegData.getLogMessages());

                pbSegData.RequestGUID = dtoSegData.getRequestGUID() != null ? dtoSegData.getRequestGUID() : string.Empty;

                ProtobufPayloadHelper.Convert(pbSegData.ResponseHeaders, dtoSegData.getResponseHeaders());

                pbSegData.SecurityID = dtoSegData.getSecurityID() != null ? dtoSegData.getSecurityID() : string.Empty;

                pbSegData.ServerStartTime = dtoSegData.getServerStartTime();

                ProtobufPayloadHelper.Convert(pbSegData.SessionKeys, dtoSegData.getSessionKeys());

                pbSegData.SnapshotData = new Com.Ralbevel.Ee.Dto.Pb.TransactionSnapshotData();
                // Marked compressed even when there is no snapshot; in that case the data is empty
                // and the original length is 0.
                pbSegData.SnapshotData.IsCompressed = true;
                // The -1 never survives, because `Convert` sets the length to 0 before anything
                // else.
                int orig_len = -1;

                // `Convert` returns null for a missing snapshot, and a protobuf bytes field cannot
                // hold null, so `ByteString.Empty` is used instead.
                pbSegData.SnapshotData.CompressedData = Convert(dtoSegData.getSnapshotData(), out orig_len) ?? Google.Protobuf.ByteString.Empty;

                // Uncompressed size of the serialized wrapper, so the receiver can check or size
                // the decompressed data.
                pbSegData.SnapshotData.OriginalLength = orig_len;

                // Exit calls are optional; when the list is null, no exit call entries are added.
                if (dtoSegData.getSnapshotExitCalls() != null)
                {
                    foreach (com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall dtoExitCall in dtoSegData.getSnapshotExitCalls())
                    {
                        Com.Ralbevel.Ee.Dto.Pb.SnapshotExitCall pbExitCall = new Com.Ralbevel.Ee.Dto.Pb.SnapshotExitCall();

                        pbExitCall.CallingMethod = dtoExitCall.getCallingMethod() != null ? dtoExitCall.getCallingMethod() : string.Empty;
                        pbExitCall.Count = dtoExitCall.getCount();
                        pbExitCall.CustomExitPointId = dtoExitCall.getCustomExitPointId();
                        pbExitCall.DetailString = dtoExitCall.getDetailString() != null ? dtoExitCall.getDetailString() : string.Empty;
                        pbExitCall.ErrorCount = dtoExitCall.getErrorCount();
                        pbExitCall.ErrorDetails = dtoExitCall.getErrorDetails() != null ? dtoExitCall.getErrorDetails() : string.Empty;

                        // Exit call properties are filled in place by the same helper used for the
                        // segment maps.
                        ProtobufPayloadHelper.Convert(pbExitCall.Properties, dtoExitCall.getProperties());

                        pbExitCall.SnapshotSequenceCounter = dtoExitCall.getSnapshotSequenceCounter() != null ? dtoExitCall.getSnapshotSequenceCounter() : string.Empty;

                        pbExitCall.TimeTakenInMillis = dtoExitCall.getTimeTakenInMillis();

                        pbExitCall.ToComponentId = dtoExitCall.getToComponentId() != null ? dtoExitCall.getToComponentId() : string.Empty;
                        pbExitCall.Type = dtoExitCall.getType().ToString() != null ? dtoExitCall.getType().ToString() : string.Empty;

                        pbExitCall.ExitPointName = dtoExitCall.getExitPointName() != null ? dtoExitCall.getExitPointName() : string.Empty;


                        pbSegData.SnapshotExitCalls.Add(pbExitCall);
                    }

                }

                pbSegData.SnapshotExitSequence = dtoSegData.getSnapshotExitSequence() != null ? dtoSegData.getSnapshotExitSequence() : string.Empty;

                pbSegData.StallDump = dtoSegData.getStallDump() != null ? dtoSegData.getStallDump() : string.Empty;

                pbSegData.Summary = dtoSegData.getSummary() != null ? dtoSegData.getSummary() : string.Empty;

                pbSegData.ThreadID = dtoSegData.getThreadID() != null ? dtoSegData.getThreadID() : string.Empty;

                pbSegData.ThreadName = dtoSegData.getThreadName() != null ? dtoSegData.getThreadName() : string.Empty;

                pbSegData.TimeTakenInMilliSecs = dtoSegData.getTimeTakenInMilliSecs();

                ProtobufPayloadHelper.Convert(pbSegData.TransactionEvents, dtoSegData.getTransactionEvents());

                ProtobufPayloadHelper.Convert(pbSegData.TransactionProperties, dtoSegData.getTransactionProperties());

                pbSegData.URL = dtoSegData.getURL() != null ? dtoSegData.getURL() : string.Empty;

                pbSegData.UserExperience = dtoSegData.getUserExperience() != null ? dtoSegData.getUserExperience() : string.Empty;

                pbSegData.WarningThreshold = dtoSegData.getWarningThreshold() != null ? dtoSegData.getWarningThreshold() : string.Empty;

                // Stack traces are optional; each one keeps only its diagnostic data ID and
                // exception message.
                if (dtoSegData.getStackTraces() != null)
                {
                    foreach (com.alvirel.ee.controller.api.dto.transactionmonitor.StackTrace dtoST in dtoSegData.getStackTraces())
                    {
                        Com.Ralbevel.Ee.Dto.Pb.StackTrace ST = new Com.Ralbevel.Ee.Dto.Pb.StackTrace();
                        ST.ApplicationDiagnosticDataId = dtoST.getApplicationDiagnosticDataId();
                        ST.ExceptionMessage = dtoST.getExceptionMessage() != null ? dtoST.getExceptionMessage() : string.Empty;
                        pbSegData.StackTraces.Add(ST);
                    }
                }

                // Service endpoint IDs are copied only when the list is present.
                if (dtoSegData.getServiceEndPointIds() != null)
                {
                    foreach (long l in dtoSegData.getServiceEndPointIds())
                    {
                        pbSegData.ServiceEndPointIds.Add(l);
                    }
                }

                pbSegData.EndToEndLatency = dtoSegData.getEndToEndLatency();

                pbSegData.EndToEndUserExperience = dtoSegData.getEndToEndUserExperience() != null ? dtoSegData.getEndToEndUserExperience() : string.Empty;

                pbSegData.TotalWaitTime = dtoSegData.getTotalWaitTime();

                pbSegData.TotalBlockTime = dtoSegData.getTotalBlockTime();

                pbSegData.AsyncActivity = dtoSegData.getAsyncActivity() != null ? dtoSegData.getAsyncActivity() : string.Empty;

                pbSegData.ThreadPoolWaitTime = dtoSegData.getThreadPoolWaitTime();

                pbSegData.ThreadPoolName = dtoSegData.getThreadPoolName() != null ? dtoSegData.getThreadPoolName() : string.Empty;

                pbSegData.EndSegment = dtoSegData.isEndSegment();


                protoSegDataList.RequestsegmentdataList.Add(pbSegData);
            }
            // All segments go out as one serialized list under a single key.
            Payload.AddEntry("request-segment-data", ProtobufPayload.Convert<Com.Ralbevel.Ee.Dto.Pb.RequestSegmentDataList>(protoSegDataList));
        }

        /// <summary>
        /// Process snapshots are ignored: the method adds nothing to the payload and does not
        /// create one.
        /// </summary>
        public void setProcessSnapshotData(ICollection<com.alvirel.ee.controller.api.dto.transactionmonitor.ProcessSnapshotData> snapshots)
        {
            // no processes in dotnet - noop
        }

        public void setMachineSnapshotData(byte[] snapshots)
        {
            CreatePayload();
            // The machine snapshot bytes are stored without any protobuf conversion or compression
            // here.
            Payload.AddEntry("machine-snapshot-data", snapshots);
        }

        private void checkSnapshotDataResponse(ProtobufPayload payload)
        {
            // `payload` is read by these two keys; a missing key is reported in the warning with a
            // fixed placeholder text.
            string status = payload.GetFirstValueByKeyString("STATUS");
            string statusMessage = payload.GetFirstValueByKeyString("Status Message");

            // The comparison ignores case, and a null status does not equal "success", so it falls
            // to the warning.
            if ("success".Equals(status, System.StringComparison.InvariantCultureIgnoreCase))
            {
                Log.Trace("Snapshot data request ok");
            }
            else
            {
                Log.Warn($"Snapshot data request failed. STATUS: {(string.IsNullOrEmpty(status) ? "No STATUS key in response payload" : status)}. Status Message: {(string.IsNullOrEmpty(statusMessage) ? "No Status Message in response payload" : statusMessage)}");

            }
        }

        /// <summary>
        /// Returns null with `len` = 0 for a missing snapshot. Otherwise it returns the
        /// gzip-compressed serialized wrapper, with `len` set to the byte count before compression.
        /// </summary>
        private ByteString Convert(com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionSnapshotData dto_tsd, out int len)
        {
            len = 0;
            if (dto_tsd == null)
            {
                return null;
            }

            DotnetTransactionSnapshotDataWrapper wrapper_tsd = new DotnetTransactionSnapshotDataWrapper();

            // `CallerStack` is only created when the DTO has one, so an absent stack stays unset
            // rather than empty.
            if (dto_tsd.getCallerStack() != null)
            {
                wrapper_tsd.CallerStack = new Com.Ralbevel.Ee.Dto.Pb.CallerStack();
                foreach (com.alvirel.ee.controller.api.dto.transactionmonitor.CallElement ce_tsd in dto_tsd.getCallerStack().getCallElements())
                {
                    Com.Ralbevel.Ee.Dto.Pb.CallElement pbCallElement = ProtobufPayloadHelper.Convert(ce_tsd);
                    wrapper_tsd.CallerStack.CallElements.Add(pbCallElement);
                }
            }

            // The call graph conversion is delegated, with no null check here.
            wrapper_tsd.CgWrapper = ProtobufPayloadHelper.Convert(dto_tsd.getCallGraph());

            byte[] bytes_tsd = ProtobufPayload.Convert<DotnetTransactionSnapshotDataWrapper>(wrapper_tsd);

            // The length is taken from the uncompressed bytes, before gzip runs.
            len = bytes_tsd.Length;

            using (MemoryStream compressedStream = new MemoryStream())
            {
                // `leaveOpen` is true, so disposing the `GZipStream` writes the gzip trailer
                // without closing the `MemoryStream`; the compressed data is only complete after
                // this inner `using` ends.
                using (GZipStream compressor = new GZipStream(compressedStream, CompressionMode.Compress, true))
                {
                    compressor.Write(bytes_tsd, 0, bytes_tsd.Length);
                }

                // Rewinds the stream, because writing left the position at the end and
                // `FromStream` reads from the current position.
                compressedStream.Seek(0, SeekOrigin.Begin);

                // `ByteString.FromStream` copies the bytes into an immutable `ByteString` before
                // the `MemoryStream` is disposed.
                return ByteString.FromStream(compressedStream);
            }

        }

        /// <summary>
        /// Back-off is decided by the static helper from the error count the base class supplies.
        /// </summary>
        protected override bool isRequestOverConnectionLimit(int errorCount)
        {
            return backOffHelper.isRequestOverConnectionLimit(errorCount);
        }

        /// <summary>
        /// The increment is atomic on the shared counter, so concurrent snapshot requests all
        /// count.
        /// </summary>
        protected override void incrementErrorCount()
        {
            snapshotDataErrorCount.incrementAndGet();
        }

        protected override void clearErrorCount()
        {
            snapshotDataErrorCount.set(0);
        }

        protected override int getErrorCount()
        {
            return snapshotDataErrorCount.get();
        }
    }

}
