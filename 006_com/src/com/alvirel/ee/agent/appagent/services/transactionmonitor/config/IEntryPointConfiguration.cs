/*
 * Entry point configuration that reports its format type, which is nullable and may be null.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config
{
	public interface IEntryPointConfiguration
	{
		System.Nullable<com.alvirel.ee.agent.appagent.services.transactionmonitor.config.EntryPointConfigurationType> getType();
	}
}
