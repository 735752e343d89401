/*
 * Declares filling a RequestSegmentData from the given CurrentSegmentData.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
	public interface IRequestDataGatherer {
		void fillRsd(CurrentSegmentData csd, RequestSegmentData rsd);
	}
}
