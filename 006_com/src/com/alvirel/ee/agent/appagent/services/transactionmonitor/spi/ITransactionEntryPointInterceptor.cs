/*
 * Interceptor that reports which entry point type it handles, which may be null.
 */
using System;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.spi
{
	public interface ITransactionEntryPointInterceptor
	{
		System.Nullable<TransactionEntryPointType> getEntryPointType();
	}
}
