/*
 * Base for controller requests. Subclass constructors supply the communicator, machine id and
 * account key, and optionally a node id and an application id. Subclasses track failures through
 * one static error counter, shared by every instance, and compare it against a limit of five.
 */
namespace com.alvirel.ee.rest.controller.request {

	using HttpCommunicator = AlviRel.Controller_api.Communication.Http.HttpCommunicator;
	using KeyStore = AlviRel.Utils.Wrappers.KeyStore;
	using ControllerInfo = com.alvirel.ee.agent.resolver.ControllerInfo;
	using AsymmetricKeysStoreWrapper = com.alvirel.ee.util.keystore.AsymmetricKeysStoreWrapper;
	using IAgentScheduledExecutorService = com.alvirel.ee.util.spi.IAgentScheduledExecutorService;
	using AgentAtomicIntegerImpl = com.alvirel.ee.util.csspecific.atomic.AgentAtomicIntegerImpl;
	using IAgentAtomicInteger = com.alvirel.ee.util.spi.IAgentAtomicInteger;

	/// <summary>
	/// <para>
	/// The <seealso cref="AControllerRequest"/> class defined below will act as a Base Class for HTTP Control request. 
	/// </para>
	/// </summary>
	public abstract class AControllerRequest {

		protected const string MACHINE_AGENT_APP_ID = "0";
		protected const string MACHINE_AGENT_NODE_ID = null;

		/// <summary>
		/// Static, so an increment or clear from any request changes the count seen by every other
		/// request.
		/// </summary>
		private static readonly IAgentAtomicInteger ErrorCount = new AgentAtomicIntegerImpl(0);

		public static readonly int ERROR_COUNT_LIMIT = 5;

		private readonly AlviRel.Log.ILogger log;

		private readonly string accountKey;
		private string nodeIdString;
		private readonly long? applicationId;

		private const int DEFAULT_ERROR_COUNT_LIMIT = 5;
		/// <summary>
		/// Passes a null node id and a null application id; the application id becomes 0, because
		/// Convert.ToInt64 returns 0 for a null string.
		/// </summary>
		protected AControllerRequest(HttpCommunicator controllerCommunicator, string machineId, string accountKey, AlviRel.Log.ILogger logger) : this(controllerCommunicator, machineId, accountKey, null, null, logger) {
		}

		protected AControllerRequest(HttpCommunicator controllerCommunicator, string machineId, string accountKey, string nodeIdString, string applicationId, AlviRel.Log.ILogger logger) {
			log = logger;
			ControllerCommunicator = controllerCommunicator;
			MachineId = machineId;
			this.accountKey = accountKey;
			this.nodeIdString = nodeIdString;
			// A non-numeric string such as "abc" throws FormatException here, while
			// MACHINE_AGENT_APP_ID, which is "0", gives 0.
			this.applicationId = System.Convert.ToInt64(applicationId);
		}

		/// <summary>
		/// Sets only the logger; the communicator, machine id and account key stay null, and
		/// applicationId has no value.
		/// </summary>
		protected AControllerRequest(AlviRel.Log.ILogger logger) {
			log = logger;
		}

		protected AlviRel.Log.ILogger Log {
			get {
				return log;
			}
		}

		protected HttpCommunicator ControllerCommunicator {
			get;
		}

		protected string MachineId {
			get;
			set;
		}

		protected string NodeIdString {
			get {
				return nodeIdString;
			}
			set {
				nodeIdString = value;
			}
		}

		/// <summary>
		/// Throws InvalidOperationException on an instance built with the logger-only constructor,
		/// because applicationId then has no value.
		/// </summary>
		protected long ApplicationId {
			get {
				return applicationId.Value;
			}
		}

		protected string AccountKey {
			get {
				return accountKey;
			}
		}

		public string getAccountKey() {
			return AccountKey;
		}


		public static void setupHttpClientWrapper(ControllerInfo controllerInfo, AlviRel.Log.ILogger logger, bool forceDefaultSSLCertificateValidation, KeyStore keystore, com.alvirel.ee.util.spi.IAgentScheduledExecutorService scheduler, com.alvirel.ee.util.keystore.AsymmetricKeysStoreWrapper wrapper) {
		}

		/// <summary>
		/// True at or above the limit: 4 returns false and 5 returns true.
		/// </summary>
		protected virtual bool isRequestOverConnectionLimit(int errorCount) {
			return (errorCount >= ERROR_COUNT_LIMIT);
		}

		protected virtual void incrementErrorCount() {
			ErrorCount.incrementAndGet();
		}

		protected virtual void clearErrorCount() {
			ErrorCount.set(0);
		}

		protected virtual int getErrorCount() {
			return ErrorCount.get();
		}

		/// <summary>
		/// Static counterpart of getErrorCount for callers that have no request instance; it reads
		/// the same shared counter.
		/// </summary>
		public static int GetBaseErrorCount() {
			return ErrorCount.get();
		}

	}
}
