namespace com.alvirel.netviz.api.dto.agentconfig
{
	internal enum NetVizDMMMode
	{
		KPI,
		DIAGNOSTIC,
		ADVANCED
	}
}
