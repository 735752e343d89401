/*
 * Defines the fixed process names and groups them into two sets, one for IIS-hosted processes and
 * one for service-hosted processes. Each dictionary holds only keys, and every value is null.
 */
using System.Collections.Generic;

namespace AlviRel.Coordinator.Conf
{
	internal class BuiltinProcessNamesToInstrument
	{
		internal const string W3Wp = "w3wp";
		internal const string AspNetWp = "aspnet_wp";
		internal const string WaWebHost = "wawebhost";
		internal const string DllHost = "dllhost";

		internal static readonly Dictionary<string, object> IisProcesses = new Dictionary<string, object>
		{
			{W3Wp, null},
			{AspNetWp, null},
			{WaWebHost, null}
		};

		internal static readonly Dictionary<string, object> ServiceProcesses = new Dictionary<string, object>
		{
			{DllHost, null}
		};
	}
}
