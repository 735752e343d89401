using System;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.snapshot.rsd
{
	/// <summary>
	/// Completes a request segment with what the segment collected: the data of its gatherers
	/// (HTTP, web service, ...), its errors and its user data.
	/// </summary>
	public class RequestSegmentDataProcessor
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.RequestSegmentDataProcessor");

		private readonly ErrorProcessor errorProcessor;
		private readonly ErrorRegistry errorRegistry;

		public RequestSegmentDataProcessor(ErrorProcessor errorProcessor, ErrorRegistry errorRegistry)
		{
			this.errorProcessor = errorProcessor;
			this.errorRegistry = errorRegistry;
		}

		/// <summary>
		/// A gatherer that fails is logged and skipped, so the others still fill the segment.
		/// </summary>
		public virtual void addDataFromGatherers(RequestSegmentData rsd, CurrentSegmentData csd)
		{
			if (csd == null)
			{
				return;
			}
			IList<IRequestDataGatherer> gatherers = csd.getDataGatherers();
			if (gatherers != null)
			{
				foreach (IRequestDataGatherer gatherer in gatherers)
				{
					try
					{
						gatherer.fillRsd(csd, rsd);
					}
					catch (Exception e)
					{
						logger.Warn(e, $"Data gatherer {gatherer} failed for request [{rsd.getRequestGUID()}]");
					}
				}
			}
			addErrors(rsd, csd.getErrors());
			if ((rsd.getBusinessData() == null || rsd.getBusinessData().Length == 0) && csd.getUserData() != null && csd.getUserData().Count > 0)
			{
				rsd.setBusinessData(NameValuePair.convertMap(csd.getUserData()));
			}
		}

		/// <summary>
		/// Registered errors are reported by id; every error adds its name and summary to the error
		/// details, and the first summary becomes the segment's error summary.
		/// </summary>
		private void addErrors(RequestSegmentData rsd, ICollection<IErrorObject> errors)
		{
			if (errors == null || errors.Count == 0)
			{
				return;
			}
			List<long> ids = new List<long>(errors.Count);
			List<NameValuePair> details = new List<NameValuePair>(errors.Count);
			foreach (IErrorObject error in errors)
			{
				if (error.getId() > 0)
				{
					ids.Add(error.getId());
				}
				details.Add(new NameValuePair(error.getDisplayName(), error.getSummary()));
				if (rsd.getErrorSummary() == null)
				{
					rsd.setErrorSummary(error.getSummary());
				}
			}
			rsd.setErrorOccured(true);
			rsd.setErrorIDs(ids.ToArray());
			rsd.setErrorDetails(details.ToArray());
		}
	}
}
