/*
 * Registers how classes map to call types, either by a class filter rule or by an exact class
 * name. Each form takes an optional call type, and the name form also carries a display name.
 */
using System;
using com.alvirel.ee.agent.appagent.services.bciengine.spi.filters;
using com.alvirel.ee.controller.api.constants;


namespace com.alvirel.ee.agent.appagent.services.snapshot.spi
{
	public interface ITransactionSnapshotServiceBase
	{
		void registerClassIdentificationRule(com.alvirel.ee.agent.appagent.services.bciengine.spi.filters.ClassFilter classDesc, System.Nullable<com.alvirel.ee.controller.api.constants.CallType> callType);
		void addClassMapping(System.String className, System.Nullable<com.alvirel.ee.controller.api.constants.CallType> callType, System.String displayName);
	}
}
