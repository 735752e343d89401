/*
 * Key for grouping errors, compared through Equals and GetHashCode.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi
{
	public interface ErrorKey
	{
        bool Equals(Object errorKey);
        int GetHashCode();
	}
}
