/*
 * Declares how a name is produced for a payload that a match-point rule matched under a given
 * definition name.
 */
using System;

using com.alvirel.ee.util.csspecific.mutable;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;

using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
	public interface IMatchPointNameResolver {
		/// <summary>
		/// shouldDeferIdentification is an ADBoolean from the mutable utilities rather than a plain
		/// bool, so the resolver can set it beside the returned name.
		/// </summary>
		String getNameForMatchingPayload(IMatchPointPayload payLoad, IMatchPointRule matchRule, 
                                         String definitionName, ADBoolean shouldDeferIdentification);
	}
}
