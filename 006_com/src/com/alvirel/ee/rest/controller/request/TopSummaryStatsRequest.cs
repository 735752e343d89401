/*
 * Converts top summary stats items into a protobuf `TopSummaryStatsItemList` and stores it under
 * "top-summary-stats-data". Each item takes its application ID from this request, while its
 * component and node IDs come from the item itself. `setComponentNodeId` is overridden with an
 * empty body, so node ID changes made through it have no effect on this request.
 */
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.atomic;
using System.Collections.Generic;
using AlviRel.Controller_api.Communication.Http;
using com.alvirel.ee.controller.api.dto;

using AlviRel.Utils.Communication;
using AlviRel.Log;

namespace com.alvirel.ee.rest.controller.request
{

	internal class TopSummaryStatsRequest : AProtoBufControllerRequest, ITopSummaryStatsRequest
	{

		public TopSummaryStatsRequest(ILogger logger, HttpCommunicator controller, string machineId, string accountKey, string nodeIdString, string applicationId) : base(controller, machineId, accountKey, nodeIdString, applicationId,"topsummarystats_PB_", logger)
		{

		}


		public TopSummaryStatsRequest(IHttpExecutionResponse resp, ILogger logger) : base(resp, logger){}


		public virtual void setTopSummaryStatsItems(ICollection<TopSummaryStatsItem> topsummarystats)
		{
			// The payload is created here, on the setter, not in the constructor.
			CreatePayload();

			Com.Ralbevel.Ee.Dto.Pb.TopSummaryStatsItemList topSummaryStatsItemList = new Com.Ralbevel.Ee.Dto.Pb.TopSummaryStatsItemList();

			foreach(TopSummaryStatsItem ssItem in topsummarystats)
			{
				Com.Ralbevel.Ee.Dto.Pb.TopSummaryStatsItem item = new Com.Ralbevel.Ee.Dto.Pb.TopSummaryStatsItem();

				// The application ID comes from the request, not from the item.
				item.ApplicationId = ApplicationId;
				item.ApplicationComponentId = ssItem.getApplicationComponentId();
				item.ApplicationComponentNodeId = ssItem.getApplicationComponentNodeId();
				item.Count = ssItem.getCount();
				item.DetailString = ssItem.getDetailString() != null ? ssItem.getDetailString() : string.Empty;
				item.DetailStringId = ssItem.getDetailStringId();
				item.FromComponentId = ssItem.getFromComponentId();
				item.Id = ssItem.getId();
				item.MaxTime = ssItem.getMaxTime();
				item.MinTime = ssItem.getMinTime();
				item.RollupType = ssItem.getRollupType();

				// A null or empty snapshot ID array leaves the repeated field empty.
				if(ssItem.getSnapshotIds() != null && ssItem.getSnapshotIds().Length > 0)
				{
				
					foreach(string snapId in ssItem.getSnapshotIds())
					{
						item.SnapshotIds.Add(snapId);
					}
				}

				// Null strings are sent as empty strings, because protobuf string fields reject
				// null.
				item.SnapshotsMerged = ssItem.getSnapshotsMerged() != null ? ssItem.getSnapshotsMerged() : string.Empty;
				item.StartTime = ssItem.getStartTime();

				// A new identifier message is always created and filled from the item's
				// to-identifier.
				item.ToIdentifier = new Com.Ralbevel.Ee.Dto.Pb.TransactionFlowItemIdentifier();
				item.ToIdentifier.ComponentId = ssItem.getToIdentifier().getComponentId();
				item.ToIdentifier.ComponentIdentifier = ssItem.getToIdentifier().isComponentIdentifier();
				item.ToIdentifier.UnresolvedBackendCallId = ssItem.getToIdentifier().getUnresolvedBackendCallId();

				item.TotalTime = ssItem.getTotalTime();
				item.Type = ssItem.getType() != null ? ssItem.getType() : string.Empty;

				topSummaryStatsItemList.TopsummarystatsitemList.Add(item);
			}
			Payload.AddEntry("top-summary-stats-data", ProtobufPayload.Convert<Com.Ralbevel.Ee.Dto.Pb.TopSummaryStatsItemList>(topSummaryStatsItemList));
		}

		/// <summary>
		/// The empty override drops any node ID passed in; it neither stores it nor calls the base
		/// method.
		/// </summary>
		public override void setComponentNodeId(string id)
		{

		}

	}

}
