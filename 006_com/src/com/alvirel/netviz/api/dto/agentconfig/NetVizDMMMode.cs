/*
 * Three mode levels, from KPI through diagnostic to advanced.
 */
namespace com.alvirel.netviz.api.dto.agentconfig
{
	public enum NetVizDMMMode
	{
		KPI,
		DIAGNOSTIC,
		ADVANCED
	}
}
