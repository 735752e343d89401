/*
 * Copies a SOAP payload's transport URL, scrubbed of sensitive data, into a request segment. The
 * URL is read once at construction; with a null payload, fillRsd leaves the segment's URL
 * unchanged.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata
{

	public class WebServiceDataGatherer : IRequestDataGatherer
	{
		private readonly string transportUrl;
		private readonly SensitiveDataScrubber scrubber;

		public WebServiceDataGatherer(SOAPPayload soapPayload, SensitiveDataScrubber scrubber)
		{
			if (soapPayload != null)
			{
				this.transportUrl = soapPayload.getTransportURL();
			}
			else
			{
				this.transportUrl = null;
			}
			this.scrubber = scrubber;
		}

		public virtual void fillRsd(CurrentSegmentData csd, RequestSegmentData rsd)
		{
			// A null payload or a null transport URL skips this block, so the scrubber is used
			// only when a URL was captured.
			if (transportUrl != null)
			{
				rsd.setURL(scrubber.scrubURL(transportUrl));
			}
		}
	}

}
