/*
 * Builds the metadata service that reads this container's ID from the Kubernetes API pod
 * description. getInstance needs the service host and port variables, the container name, the
 * namespace, the service-account token and ca.crt files, and a pod name. It returns null when any
 * of these is missing or the fetch service is set to NONE. ParseResponse scans the raw reply by
 * hand for the containerStatuses entry named after the configured container.
 */
namespace com.alvirel.ee.agent.util.container
{
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;


	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
	using StringComparison = global::System.StringComparison;
	using DateTime = global::System.DateTime;
	using Exception = global::System.Exception;

	internal class ContainerInfoKubeApiService : ContainerInfoFetchService
	{
		private readonly string _containerName;

		private ContainerInfoKubeApiService(ApiConnector apiConnector, string containerName) : base(apiConnector)
		{
			_containerName = containerName;
		}
		private class Properties
		{
			public string KubernetesHost;
			public string KubernetesPort;
			public string HostName;
			public string Namespace;
			public string Token;
			public string CertificatePath;
			public string ContainerName;
			public string ContainerInfoFetchService;
		}

		public static ContainerInfoKubeApiService getInstance()
		{
			ApiConnector apiConnector;
			string containerName;
			bool isRequirementsPresent = CheckAndInitRequirements(out apiConnector, out containerName);
			Log.Info($"isRequirementsPresent = {isRequirementsPresent}");
			if (isRequirementsPresent)
			{
				return new ContainerInfoKubeApiService(apiConnector, containerName);
			}
			return null;
		}

		/// <summary>
		/// Settings are checked in order, and the chain stops at the first missing one. A thrown
		/// exception is logged and returns false.
		/// </summary>
		private static bool CheckAndInitRequirements(out ApiConnector apiConnector, out string containerName)
		{
			apiConnector = null;
			containerName = null;
			try
			{
				Properties props = new Properties();
				// Check whether all required Environment Variables are present
				bool isRequirementsPresent = CheckAndInitProp("KUBERNETES_SERVICE_HOST", null, out props.KubernetesHost, false)
							  && CheckAndInitProp("KUBERNETES_SERVICE_PORT", null, out props.KubernetesPort, false)
							  && CheckAndInitProp("ALVIREL_CONTAINER_NAME", "alvirel.container.name", out props.ContainerName, false)
							  && (CheckAndInitProp("ALVIREL_POD_NAMESPACE", "alvirel.pod.namespace", out props.Namespace, true) || CheckFileAndInitProp("/var/run/secrets/kubernetes.io/serviceaccount", "namespace", false, out props.Namespace))
							  && CheckFileAndInitProp("/var/run/secrets/kubernetes.io/serviceaccount", "token", false, out props.Token)
							  && CheckFileAndInitProp("/var/run/secrets/kubernetes.io/serviceaccount", "ca.crt", true, out props.CertificatePath)
							  && (CheckAndInitProp("ALVIREL_POD_NAME", "alvirel.pod.name", out props.HostName, false) || CheckAndInitProp("HOSTNAME", null, out props.HostName, false));

				CheckAndInitProp("ALVIREL_CONTAINERINFO_FETCH_SERVICE", "alvirel.containerinfo.fetch.service", out props.ContainerInfoFetchService, true);

				if (isRequirementsPresent && !props.ContainerInfoFetchService.Equals(NONE))
				{
					Log.Info("Kube API service properties successfully initialized");
					apiConnector = new KubeApiConnector(props.KubernetesHost, props.KubernetesPort, props.CertificatePath, props.Token, props.Namespace, props.HostName);
					containerName = props.ContainerName;
					return true;
				}
			}
			catch (Exception e)
			{
				Log.Warn(e, "Failed to init ContainerInfoKubeApiService");
			}
			return false;
		}

		/// <summary>
		/// A missing marker returns early. Any exception, such as running past the end of a
		/// truncated reply, is logged; in both cases ContainerId is left unchanged.
		/// </summary>
		protected override void ParseResponse(string response)
		{
			try
			{
				DateTime startTime = DateTime.UtcNow;
				string marker = "containerStatuses\":[";
				int index = response.IndexOf(marker, StringComparison.InvariantCulture);
				if (index == -1)
				{
					ContainerInfoFetchService.Log.Warn("Response body does not have 'containerStatuses'");
					return;
				}
				response = response.Substring(index);
				string containerID = null;
				char[] arr = response.ToCharArray();
				// Despite their names, braceCount tracks '[' ']' depth, starting at 1 for the
				// array just opened, and bracketCount tracks '{' '}' depth. The loop ends when the
				// containerStatuses array closes.
				int braceCount = 1, bracketCount = 0, i = marker.Length;
				string currentName = string.Empty, currentID = string.Empty;
				while (braceCount != 0)
				{
					char c = arr[i];
					// A quote directly inside a status object, one brace deep and in no inner
					// array, starts a key, which is read up to its closing quote.
					if (c == '"' && bracketCount == 1 && braceCount == 1)
					{
						i++;
						c = arr[i];
						string param = string.Empty, paramValue;
						while (c != '"')
						{
							param += c;
							i++;
							c = arr[i];
						}
						if (param.Equals("name") || param.Equals("containerID"))
						{
							// Skips the key's closing quote, the colon and the value's opening
							// quote, so this expects compact JSON such as "name":"app" with no
							// spaces.
							i += 3;
							c = arr[i];
							paramValue = string.Empty;
							while (c != '"')
							{
								paramValue += c;
								i++;
								c = arr[i];
							}
							if (param.Equals("name"))
							{
								currentName = paramValue;
							}
							else if (param.Equals("containerID"))
							{
								currentID = paramValue;
							}
						}
					}
					else if (c == ':' && bracketCount == 1 && arr[i + 1] == '"')
					{
						i++;
						i++;
						c = arr[i];
						while (c != '"')
						{
							i++;
							c = arr[i];
						}
					}
					else if (c == '{')
					{
						bracketCount++;
					}
					else if (c == '}')
					{
						bracketCount--;
						if (bracketCount == 0 && currentName.Equals(_containerName))
						{
							containerID = currentID;
							break;
						}
					}
					else if (c == '[')
					{
						braceCount++;
					}
					else if (c == ']')
					{
						braceCount--;
					}
					i++;
				}
				if (containerID != null)
				{
					string log = "For container=" + _containerName + " , containerID=" + containerID;
					ContainerInfoFetchService.Log.Info(log);
					containerID = FormatContainerId(containerID);
				}
				else
				{
					ContainerInfoFetchService.Log.Warn("Container Info NOT present for container=" + _containerName);
				}

				ContainerInfoFetchService.Log.Info($"Time taken in parsing response = {((DateTime.UtcNow - startTime).TotalMilliseconds)} ms");
				// Written even when null, so a reply without the configured container clears any
				// earlier ID.
				this.containerMetadataResponse.ContainerId = containerID;
			}
			catch (Exception e)
			{
				ContainerInfoFetchService.Log.Warn(e, "Exception while parsing container id response");
			}
		}
	}
}
