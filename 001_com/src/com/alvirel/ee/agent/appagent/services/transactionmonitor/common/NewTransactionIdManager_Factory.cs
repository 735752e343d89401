/*
 * Supplies NewTransactionIdManager for dependency injection with no dependencies: each Get call
 * returns a separate new instance, and create returns a new factory.
 */
using AlviRel.Common;
using System;
using System.Runtime.CompilerServices;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public sealed class NewTransactionIdManager_Factory : dagger.@internal.Factory<NewTransactionIdManager>, IServiceProvider<NewTransactionIdManager>
	{

		public NewTransactionIdManager Get()
		{
			return new NewTransactionIdManager();
		}

		public static dagger.@internal.Factory<NewTransactionIdManager> create()
		{
			return new NewTransactionIdManager_Factory();
		}
	}

}
