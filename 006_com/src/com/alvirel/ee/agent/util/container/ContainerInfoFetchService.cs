namespace com.alvirel.ee.agent.util.container
{
	using System;
	using System.IO;
	using AlviRel.Common;
	using LazyLogger = AlviRel.Log.LazyLogger;

	/// <summary>
	/// Asks a service (the cluster agent or the Kubernetes API) for this container's metadata;
	/// subclasses parse the answer into containerMetadataResponse.
	/// </summary>
	internal abstract class ContainerInfoFetchService : IDisposable
	{
		protected internal static readonly LazyLogger Log = new LazyLogger("com.alvirel.container.ContainerInfoFetchService");

		/// <summary>
		/// The fetch-service setting that turns every service off.
		/// </summary>
		public const string NONE = "NONE";

		private readonly ApiConnector apiConnector;
		protected internal ContainerMetadataResponse containerMetadataResponse = new ContainerMetadataResponse();

		protected ContainerInfoFetchService(ApiConnector apiConnector)
		{
			this.apiConnector = apiConnector;
		}

		protected abstract void ParseResponse(string response);

		/// <summary>
		/// One request to the service; an empty answer leaves the metadata as it was, a failed
		/// request throws (HttpCommunicatorException).
		/// </summary>
		public virtual void ExtractMetadataFromService()
		{
			string response = apiConnector.GetResponse();
			if (string.IsNullOrEmpty(response))
			{
				Log.Warn($"No container metadata from {apiConnector.Target}");
				return;
			}
			ParseResponse(response);
		}

		public virtual string getContainerId()
		{
			return containerMetadataResponse?.ContainerId;
		}

		public virtual string getWorkloadKind()
		{
			return containerMetadataResponse?.Kind;
		}

		public virtual string getWorkloadKindUid()
		{
			return containerMetadataResponse?.UID;
		}

		public virtual string getPodUid()
		{
			return containerMetadataResponse?.PodUID;
		}

		/// <summary>
		/// Reads the environment variable, else the property (see PropertyUtil). A missing or empty
		/// value gives the empty string and false, logged unless it is optional.
		/// </summary>
		protected internal static bool CheckAndInitProp(string environmentVariable, string propertyName, out string value, bool optional)
		{
			value = Environment.GetEnvironmentVariable(environmentVariable);
			if (string.IsNullOrEmpty(value) && propertyName != null)
			{
				value = PropertyUtil.GetProperty(propertyName);
			}
			if (string.IsNullOrEmpty(value))
			{
				if (!optional)
				{
					Log.Info($"{environmentVariable} is not set");
				}
				value = string.Empty;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Looks for fileName in directory; value is then the file's path when returnPath is set,
		/// else its trimmed text.
		/// </summary>
		protected internal static bool CheckFileAndInitProp(string directory, string fileName, bool returnPath, out string value)
		{
			value = null;
			string path = Path.Combine(directory, fileName);
			if (!File.Exists(path))
			{
				Log.Info($"{path} does not exist");
				return false;
			}
			value = returnPath ? path : File.ReadAllText(path).Trim();
			return !string.IsNullOrEmpty(value);
		}

		/// <summary>
		/// Drops the runtime prefix of a Kubernetes container id, e.g. "docker://ab12" gives "ab12".
		/// </summary>
		protected internal static string FormatContainerId(string containerId)
		{
			int index = containerId.IndexOf("://", StringComparison.Ordinal);
			return index >= 0 ? containerId.Substring(index + 3) : containerId;
		}

		public virtual void Dispose()
		{
			apiConnector?.Dispose();
		}
	}
}
