/*
 * Declares an exit call's host, port as a string, component id, and foreign-app flag.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.netviz {

	public interface ISocketInfoExitCall {
		String getHost();

		String getPort();

		String getComponentID();

		bool isComponentIsAForeignAppId();
	}
}
