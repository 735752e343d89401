/*
 * Holds the container metadata a fetch service returns: container ID, namespace, pod UID, kind and
 * UID. The parameterless constructor lets JsonConvert create it before filling the public setters
 * from a reply, and ToString prints all five fields.
 */
namespace com.alvirel.ee.agent.util.container
{
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using JsonConvert = Newtonsoft.Json.JsonConvert;

	internal class ContainerMetadataResponse
	{
		public string ContainerId {get;set;}
		public string Namespace {get;set;}
		public string PodUID {get;set;}
		public string Kind {get;set;}
		public string UID {get;set;}

		public ContainerMetadataResponse()
		{
			
		}
		
		public ContainerMetadataResponse(string containerId, string @namespace, string podUID, string kind, string uID)
		{
			ContainerId = containerId;
			Namespace = @namespace;
			PodUID = podUID;
			Kind = kind;
			UID = uID;
		}

		public override string ToString()
		{
			return "MetadataServiceResponse{containerID='" + ContainerId + "', namespace='" + Namespace + "', podUID='" + PodUID + "', kind='" + Kind + "', uid='" + UID + "'}";
		}
	}
}
