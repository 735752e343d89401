/*
 * Pairs a config getter with a report method for each of three transient operations: BT discovery,
 * BT snapshots and BT URL data. Each getter returns the controller config for one operation, and
 * the matching report method takes that operation's results, such as a discovered BT's name, entry
 * point type and id.
 */
using System;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transientoperations;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations
{
	/// <summary>
	/// Handler to do transient bt discovery opertions
	/// </summary>
	public interface ITransientBTDiscoveryOperationsHandler
	{
		TransientBTDiscoveryConfig getTransientBTDiscoveryConfig();

		void reportTransientBT(System.String btName, System.String entryPointType, System.Int64 btID);

		TransientBTSnapshotConfig getTransientBTSnapshotConfig();

		void reportTransientBTSnapshot(TransientBTSnapshot snapshotData);

		TransientBTURLConfig getTransientBTURLConfig();

		void reportTransientBTURLData(TransientBTURLDataItem urlDataItem);
	}
}
