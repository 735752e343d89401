/*
 * Each Get call returns a new ErrorProcessor.EventCounter from its parameterless constructor, so
 * this factory can serve as the event counter provider that ErrorProcessor_Factory takes.
 */
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public sealed class ErrorProcessor_EventCounter_Factory : dagger.@internal.Factory<ErrorProcessor.EventCounter>, IServiceProvider<ErrorProcessor.EventCounter>
	{

		public ErrorProcessor.EventCounter Get()
		{
			return new ErrorProcessor.EventCounter();
		}

		public static dagger.@internal.Factory<ErrorProcessor.EventCounter> create()
		{
			return new ErrorProcessor_EventCounter_Factory();
		}
	}
}
