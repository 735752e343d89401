/*
 * Declares logging calls for business transaction outcomes: identified, excluded and dropped, plus
 * clearing a list of registered names.
 */
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public interface IBTLogger
	{
		void logBtIdentified(string name, string entryPointType, bool custom);

    	void logBTExclude(string name, string entryPointType, bool custom);

		void clearRegisteredNames(IList<string> names);
		/// <summary>
		/// Only this call also carries whether the transaction limit was reached.
		/// </summary>
		void logDroppedBT(string name, string entryPointType, bool custom, bool isLimitReached);
	}
}
