/*
 * Builds the metadata service that asks a cluster agent for this container's details. getInstance
 * gathers settings from environment variables, properties and the service-account namespace file.
 * It returns null unless all settings are present and the fetch-service setting is not NONE.
 * ParseResponse then maps the agent's JSON reply onto ContainerMetadataResponse.
 */
namespace com.alvirel.ee.agent.util.container
{
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using JsonConvert = Newtonsoft.Json.JsonConvert;
	using Exception = global::System.Exception;

	internal class ContainerInfoClusterAgentApiService : ContainerInfoFetchService
	{
		private class Properties
		{
			public string ApiHostAndPort;
			public string HostName;
			public string ContainerName;
			public string Namespace;
			public string ContainerInfoFetchService;
		}
		public static ContainerInfoClusterAgentApiService getInstance()
		{
			ApiConnector apiConnector;
			bool isRequirementsPresent = CheckAndInitRequirements(out apiConnector);
			Log.Info($"isRequirementsPresent = {isRequirementsPresent}");
			if (isRequirementsPresent)
			{
				return new ContainerInfoClusterAgentApiService(apiConnector);
			}
			return null;
		}

		public ContainerInfoClusterAgentApiService(ApiConnector apiConnector) : base(apiConnector)
		{
		}

		/// <summary>
		/// The &amp;&amp; chain short-circuits, so settings after the first missing one stay unset.
		/// The namespace falls back to the service-account file, and the host name falls back to
		/// HOSTNAME. The value of ALVIREL_CONTAINERINFO_FETCH_SERVICE serves as the agent's host
		/// and port. Any exception is logged and gives false, so getInstance returns null.
		/// </summary>
		private static bool CheckAndInitRequirements(out ApiConnector apiConnector)
		{
			apiConnector = null;
			try
			{
				Properties props = new Properties();
				// Check whether all required Environment Variables are present
				bool isRequirementsPresent = CheckAndInitProp("ALVIREL_CONTAINERINFO_FETCH_SERVICE", null, out props.ApiHostAndPort, false)
							  && CheckAndInitProp("ALVIREL_CONTAINER_NAME", "alvirel.container.name", out props.ContainerName, false)
							  && (CheckAndInitProp("ALVIREL_POD_NAMESPACE", "alvirel.pod.namespace", out props.Namespace, true) || CheckFileAndInitProp("/var/run/secrets/kubernetes.io/serviceaccount", "namespace", false, out props.Namespace))
							  && (CheckAndInitProp("ALVIREL_POD_NAME", "alvirel.pod.name", out props.HostName, false) || CheckAndInitProp("HOSTNAME", null, out props.HostName, false));

				CheckAndInitProp("ALVIREL_CONTAINERINFO_FETCH_SERVICE", "alvirel.containerinfo.fetch.service", out props.ContainerInfoFetchService, true);

				if (isRequirementsPresent && !props.ContainerInfoFetchService.Equals(NONE))
				{
					Log.Info("Cluster agent API service properties successfully initialized");
					apiConnector = new ClusterAgentApiConnector(props.ApiHostAndPort, props.HostName, props.ContainerName, props.Namespace);
					return true;
				}
			}
			catch (Exception e)
			{
				Log.Warn(e, "Failed to init ContainerInfoClusterAgentApiService");
			}
			return false;
		}

		/// <summary>
		/// On malformed JSON, only a warning is logged, and containerMetadataResponse keeps its
		/// previous value.
		/// </summary>
		protected override void ParseResponse(string response)
		{
			try
			{
				ContainerMetadataResponse containerIdResponse = JsonConvert.DeserializeObject<ContainerMetadataResponse>(response);
				this.containerMetadataResponse = containerIdResponse;
			}
			catch (Exception )
			{
				Log.Warn("Unable to parse json response= " + response);
			}
		}
	}
}
