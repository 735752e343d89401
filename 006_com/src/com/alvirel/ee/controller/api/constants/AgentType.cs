/*
 * Agent kinds; System is imported for the Obsolete attribute, and the members take implicit
 * ordinals from 0 in declaration order.
 */
using System;
namespace com.alvirel.ee.controller.api.constants
{
	/// <summary>
	/// The Type of this Agent
	/// </summary>

	public enum AgentType
	{
		APP_AGENT,
		MACHINE_AGENT,
		DOT_NET_APP_AGENT,
		/// <summary>
		/// Obsolete members keep their slots; removing one would shift later values, for example
		/// NETVIZ_AGENT, which is 23.
		/// </summary>
		[Obsolete]
		DOT_NET_MACHINE_AGENT,
		PHP_APP_AGENT,
		[Obsolete]
		PHP_MACHINE_AGENT,
		NODEJS_APP_AGENT,
		[Obsolete]
		NODEJS_MACHINE_AGENT,
		PYTHON_APP_AGENT,
		[Obsolete]
		NATIVE_APP_AGENT,
		NATIVE_SDK,
		[Obsolete]
		NATIVE_DYNAMIC,
		NATIVE_WEB_SERVER,
		DB_AGENT,
		DB_COLLECTOR,
	      [Obsolete]
		RUBY_APP_AGENT,
		SIM_MACHINE_AGENT,
        [Obsolete]
        APM_MACHINE_AGENT,
		SERVICE_AVAIL_MACHINE_AGENT,
		APM_APP_AGENT,
		ANALYTICS_AGENT,
		GOLANG_SDK,
		WMB_AGENT,
		NETVIZ_AGENT
	}
}
