/*
 * Resolves the ID of the container this process runs in and caches it per instance. The first
 * getContainerID call runs fetchContainerID through a Lazy. It asks the cluster-agent metadata
 * service first, then the Kubernetes API service. If both fail, it reads /proc/self/cgroup (cgroup
 * v1) and then /proc/self/mountinfo (cgroup v2). Both cgroup readers share the
 * CGroupContainerExtractor loop, which returns the first line its subclass turns into a hex ID.
 * The chosen service is kept in a field that the query methods read afterwards.
 */
namespace com.alvirel.ee.agent.util.container
{
	using global::System;
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using SystemUtils = com.alvirel.ee.util.system.SystemUtils;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
	using Environment = global::System.Environment;
	using File = global::System.IO.File;
	using FileNotFoundException = global::System.IO.FileNotFoundException;
	using IOException = global::System.IO.IOException;
	using StreamReader = global::System.IO.StreamReader;
	using TextReader = global::System.IO.TextReader;
	using LazyThreadSafetyMode = global::System.Threading.LazyThreadSafetyMode;
	using Regex = global::System.Text.RegularExpressions.Regex;
	using RegexOptions = global::System.Text.RegularExpressions.RegexOptions;
	using Match = global::System.Text.RegularExpressions.Match;


	using IContainerNaming = AlviRel.Agent.Conf.IContainerNaming;

	/// <summary>
	/// Utility class for extracting dynamic container id. This relies on underlying <seealso href="https://en.wikipedia.org/wiki/Cgroups"> Cgroups mechanism </seealso> to get container id.
	/// It supports <seealso href="https://en.wikipedia.org/wiki/Control_groups#Versions"> cgroupv1 and cgroupV2</seealso> for extracting Container ID.
	/// </summary>
	internal class ContainerIdExtractor : IContainerNaming
	{

		private static readonly ContainerIdExtractor _Instance = new ContainerIdExtractor();
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.container.ContainerIdExtractor");

		public static ContainerIdExtractor getInstance()
		{
			return _Instance;
		}

		/// <summary>
		/// Both static results carry a null ID and differ only by reference. Callers compare them
		/// with == to tell a missing file (NoFile) from a file that gave no ID or could not be read
		/// (NotFoundInFileOrError).
		/// </summary>
		public class ContainerExtractionResult
		{
			public readonly string ContainerId;

			public ContainerExtractionResult(string containerId)
			{
				this.ContainerId = containerId;
			}

			public static readonly ContainerExtractionResult NotFoundInFileOrError = new ContainerExtractionResult(null);
			public static readonly ContainerExtractionResult NoFile = new ContainerExtractionResult(null);
		}

		public abstract class CGroupContainerExtractor
		{
			protected abstract string FileToRead {get;}

			protected abstract string ExtractContainerIdFromLine(string line);

			protected virtual bool IsAvailable
			{
				get {
					return File.Exists(FileToRead);
				}
			}
			protected virtual StreamReader CreateCGroupFileReader()
			{
				return File.OpenText(FileToRead);
			}

			/// <summary>
			/// Returns NoFile if the file is absent and a result holding the first ID found if one
			/// is found. It returns NotFoundInFileOrError when no line yields an ID or the read
			/// throws FileNotFoundException or IOException; the file can still vanish between the
			/// existence check and the open. Other exceptions propagate.
			/// </summary>
			public ContainerExtractionResult FetchContainerID()
			{
				string containerId;
				if (IsAvailable)
				{
					try
					{
						using (StreamReader reader = CreateCGroupFileReader())
						{
							containerId = ExtractContainerId(reader);
							if (containerId != null)
							{
								return new ContainerExtractionResult(containerId);
							}
						}
					}
					catch (FileNotFoundException e)
					{
						Log.Warn(e, $"Unable to fetch unique host name from {FileToRead}");
						return ContainerExtractionResult.NotFoundInFileOrError;
					}
					catch (IOException e)
					{
						Log.Warn(e, $"Error in buffered reader from {FileToRead}");
						return ContainerExtractionResult.NotFoundInFileOrError;
					}
				}
				else
				{
					return ContainerExtractionResult.NoFile;
				}
				return ContainerExtractionResult.NotFoundInFileOrError;
			}

			/// <summary>
			/// Returns at the first line that yields an ID, so later lines are ignored; returns
			/// null on an empty file or when no line matches.
			/// </summary>
			internal string ExtractContainerId(TextReader bufferedReader)
			{
				string line;
				while ((line = bufferedReader.ReadLine()) != null)
				{
					string containerId = this.ExtractContainerIdFromLine(line);
					if (containerId != null)
					{
						Log.Info($"Detected unique host name: {containerId}");
						return containerId;
					}
				}
				return null;
			}
		}

		internal class CGroupV1ContainerExtractor : CGroupContainerExtractor
		{
			private const string PREFIX_KEY = "alvirel.container.id.prefix";
			private const string ENV_PREFIX_KEY = "ALVIREL_CONTAINER_ID_PREFIX";
			/// <summary>
			/// The field initializer reads the system property first; the static constructor falls
			/// back to the environment variable only when that value is null or empty.
			/// </summary>
			private static string _CustomPrefix = SystemUtils.getProperty(PREFIX_KEY);

			private const string UNIQUE_HOST_NAME_FILE_NAME = "/proc/self/cgroup";
			private const string CRIO = "crio-";
			private const string CRI_CONTAINERD = "cri-containerd-";
			private const string DOCKER = "docker-";
			private static readonly Regex HEX_STRING_REGEX = new Regex("(^[a-fA-F0-9]+$)", RegexOptions.Compiled);

			static CGroupV1ContainerExtractor()
			{
				if (string.IsNullOrEmpty(_CustomPrefix))
				{
					_CustomPrefix = Environment.GetEnvironmentVariable(ENV_PREFIX_KEY);
				}
				if (!string.IsNullOrEmpty(_CustomPrefix))
				{
					Log.Info($"Using custom prefix '{_CustomPrefix}' for cgroupv1 container id extraction");
				}
			}

			protected override string FileToRead
			{
				get {
					return UNIQUE_HOST_NAME_FILE_NAME;
				}
			}

			/// <summary>
			/// Takes the last '/'-separated segment and strips the first matching prefix, checked
			/// in the order CRIO, DOCKER, CRI_CONTAINERD, then the custom prefix plus '-'. It cuts
			/// at the first '.' and keeps the rest only if it is all hex. Example:
			/// "4:memory:/kubepods/docker-ab12.scope" gives "docker-ab12.scope", then "ab12.scope",
			/// then "ab12". Lines without '/' give null.
			/// </summary>
			protected override string ExtractContainerIdFromLine(string line)
			{
				if (!string.IsNullOrEmpty(line))
				{
					string[] arr = line.Split('/');
					if (arr.Length > 1)
					{
						string containerId = arr[arr.Length - 1];
						if (containerId.StartsWith(CRIO))
						{
							containerId = containerId.Substring(CRIO.Length);
						}
						else if (containerId.StartsWith(DOCKER))
						{
							containerId = containerId.Substring(DOCKER.Length);
						}
						else if (containerId.StartsWith(CRI_CONTAINERD))
						{
							containerId = containerId.Substring(CRI_CONTAINERD.Length);
						}
						else if (!string.IsNullOrEmpty(_CustomPrefix) && containerId.StartsWith(_CustomPrefix + "-"))
						{
							containerId = containerId.Substring(_CustomPrefix.Length + 1);
						}
						int dotIndex = containerId.IndexOf('.');
						if (dotIndex != -1)
						{
							containerId = containerId.Substring(0, dotIndex);
						}
						if (HEX_STRING_REGEX.Match(containerId).Success)
						{
							Log.Debug($"Detected appropriate hex string container ID: {containerId}");
							return containerId;
						}
					}
				}
				Log.Debug($"Container ID is not a valid hex string: {line}");
				return null;
			}

		}

		internal class CGroupV2ContainerExtractor : CGroupContainerExtractor
		{
			private const string UNIQUE_HOST_NAME_FILE_NAME_V2 = "/proc/self/mountinfo";
			private const string HOSTNAME = "hostname";
			protected override string FileToRead
			{
				get {
					return UNIQUE_HOST_NAME_FILE_NAME_V2;
				}
			}
			/// <summary>
			/// Only lines containing "hostname" count. The regex captures a 64-character segment
			/// between slashes, and because the leading .* is greedy, the rightmost such segment
			/// wins. It is returned only if it is all hex, as in ".../containers/&lt;64 hex
			/// chars&gt;/hostname ...".
			/// </summary>
			protected override string ExtractContainerIdFromLine(string line)
			{
				string containerId = null;
				if (line.Contains(HOSTNAME))
				{
					Match resolvConfMatcher = Regex.Match(line, ".*/.+/([\\w+-.]{64})/.*$");
					if (resolvConfMatcher.Success)
					{
						containerId = resolvConfMatcher.Groups[1].Value;
					}
				}
				if (StringOperations.isEmpty(containerId) || !Regex.IsMatch(containerId, "^[a-fA-F0-9]+$"))
				{
					Log.Debug($"Container ID is not a valid hex string: {line}");
					return null;
				}
				Log.Debug($"Detected appropriate hex string container ID: {containerId}");
				return containerId;
			}
		}

		public const string INVALID_CONTAINER_ID = "000000000000000000000000000000000000000000000000000000000000000";

		/// <summary>
		/// PublicationOnly lets racing threads each run fetchContainerID and keeps the first value
		/// to finish. An exception is not cached, so a later call retries.
		/// </summary>
		private readonly Lazy<string> containerID;
		/// <summary>
		/// Set only inside fetchContainerID, so the query methods report no service until
		/// getContainerID has run.
		/// </summary>
		private ContainerInfoFetchService containerInfoFetcher;

		/// <summary>
		/// Virtual and building a new extractor on each access, so a subclass can swap the cgroup
		/// readers.
		/// </summary>
		protected virtual CGroupContainerExtractor CGroupV1Extractor
		{
			get
			{
				return new CGroupV1ContainerExtractor();
			}
		}

		protected virtual CGroupContainerExtractor CGroupV2Extractor
		{
			get
			{
				return new CGroupV2ContainerExtractor();
			}
		}
		public ContainerIdExtractor()
		{
			containerID = new Lazy<string>(this.fetchContainerID, LazyThreadSafetyMode.PublicationOnly);
		}

		public string getContainerID()
		{
			return containerID.Value;
		}

		public string GetContainerId()
		{
			return getContainerID();
		}

		/// <summary>
		/// A 64-character ID becomes its first 12 characters; null stays null.
		/// </summary>
		public string GetShortContainerId()
		{
			string id = getContainerID();
			// Ids shorter than 12 characters are returned whole.
			return id == null ? null : (id.Length > 12 ? id.Substring(0, 12) : id);
		}

		public bool shouldUseContainerInfoFetchService()
		{
			return containerInfoFetcher != null;
		}

		public ContainerInfoFetchService getContainerInfoFetchService()
		{
			return containerInfoFetcher;
		}

		public bool isKubeApiFetcher()
		{
			return containerInfoFetcher != null && containerInfoFetcher is ContainerInfoKubeApiService;
		}

		public bool isCAMetadataFetchService()
		{
			return containerInfoFetcher != null && containerInfoFetcher is ContainerInfoClusterAgentApiService;
		}

		/// <summary>
		/// The Kubernetes API service is tried only when the cluster-agent getInstance returns
		/// null. A service that throws or gives a null ID is logged and disposed, and then the
		/// cgroup files are read.
		/// </summary>
		private string fetchContainerID()
		{
			containerInfoFetcher = ContainerInfoClusterAgentApiService.getInstance() ?? (ContainerInfoFetchService)ContainerInfoKubeApiService.getInstance();
			if (containerInfoFetcher != null)
			{
				try
				{
					this.containerInfoFetcher.ExtractMetadataFromService();
					string id = this.containerInfoFetcher.getContainerId();
					if (id != null)
					{
						Log.Debug($"Fetched from {containerInfoFetcher.GetType().Name}: {id}");
						return id;
					}
				}
				catch (Exception t)
				{
					Log.Error(t, "Error fetching containerID from ContainerInfoFetchService");
				}
				finally
				{
					containerInfoFetcher.Dispose();
				}
			}

			// cgroup v2 is tried whenever v1 gives no ID, whether or not its file existed, and the
			// v2 result is returned even when null. The closing Info log appears only when both
			// files existed but neither gave an ID.
			ContainerExtractionResult containerExtractionResult = CGroupV1Extractor.FetchContainerID();
			if (containerExtractionResult.ContainerId == null)
			{
				if (containerExtractionResult == ContainerExtractionResult.NotFoundInFileOrError)
				{
					Log.Debug("Failed to extract cgroupv1 container Id, trying cgroupv2");
				}
				ContainerExtractionResult containerExtractionResultv2 = this.CGroupV2Extractor.FetchContainerID();
				if (containerExtractionResultv2.ContainerId == null)
				{
					if (containerExtractionResultv2 == ContainerExtractionResult.NotFoundInFileOrError)
					{
						Log.Debug("Failed to extract cgroupv2 container Id");
					}
					if (containerExtractionResult == ContainerExtractionResult.NotFoundInFileOrError && containerExtractionResultv2 == ContainerExtractionResult.NotFoundInFileOrError)
					{
						Log.Info("Container Id could not be extracted. Probably not container environment.");
					}
				}
				return containerExtractionResultv2.ContainerId;
			}
			return containerExtractionResult.ContainerId;
		}
	}
}
