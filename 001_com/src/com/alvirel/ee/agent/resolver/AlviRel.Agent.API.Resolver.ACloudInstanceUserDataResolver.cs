/*
 * Base for resolvers that obtain a unique host id, controller connection info and account info
 * from a single user-data string. parseUserDataResponse decodes that string with
 * AgentResolutionDecoder and stores all three results while holding resolutionInfoLock. The
 * getters and resolutionSucceeded take the same lock, so a reader sees either the old set or the
 * new set, never a mix. resolveAsync always returns true. Subclasses supply the name, run,
 * cleanup, cancellation, memento and partial-completion logic.
 */
using com.alvirel.ee.util.csspecific.threads;
using AlviRel.Log;

namespace com.alvirel.ee.agent.resolver {
	public abstract class ACloudInstanceUserDataResolver : IHostIdentifierResolver, IResolver, IAgentRunnable
	,IControllerInfoResolver, IAgentAccountInfoResolver {

		protected internal readonly ILogger logger;

		protected internal ACloudInstanceUserDataResolver(ILogger logger) {
			this.logger = logger;
		}

		public virtual bool resolveAsync() {
			return true;
		}

		/// <summary>
		/// Guards uniqueHostId, controllerInfo and accountInfo, which are written together in
		/// parseUserDataResponse.
		/// </summary>
		private readonly object resolutionInfoLock = new object();

		/// <summary>
		/// True only when all three values were found; any one missing gives false.
		/// </summary>
		public virtual bool resolutionSucceeded() {
			lock (resolutionInfoLock) {
				return uniqueHostId != null && controllerInfo != null && accountInfo != null;
			}
		}

		/// <summary>
		/// Each call overwrites all three fields, null included, so a later response that lacks a
		/// value clears the one stored before; the account access key is never written to the log.
		/// </summary>
		protected internal virtual void parseUserDataResponse(string userData) {
			AgentResolutionDecoder responseDecoder = new AgentResolutionDecoder(userData, logger);
			if (responseDecoder.isValidAgentResolutionInfo()) {
				logger.Info($"{getName()} found valid agent resolution info [****]");
			} else {
				logger.Info($"{getName()} did not find valid agent resolution info [****]");
			}
			lock(resolutionInfoLock) {
				controllerInfo = responseDecoder.getControllerHostInfo();
				if (controllerInfo != null) {
					logger.Info($"{getName()} using controller host name [{controllerInfo.getControllerHostName()}]");
					logger.Info($"{getName()} using controller port [{controllerInfo.getControllerPort()}]");
				}

				uniqueHostId = responseDecoder.getUniqueHostIdentifier();
				if (uniqueHostId != null) {
					logger.Info($"{getName()} using unique host identifier [{uniqueHostId}]");
				}

				accountInfo = responseDecoder.getAgentAccountInfo();
				if (accountInfo != null) {
					logger.Info($"{getName()} using account name [{accountInfo.getAccountName()}]");
					logger.Info($"{getName()} using account access key [****]");
				}
			}
		}
		/// <summary>
		/// Null until parseUserDataResponse stores a decoded value.
		/// </summary>
		private string uniqueHostId;
		private ControllerInfo controllerInfo;
		private AgentAccountInfo accountInfo;
		
		public virtual string getUniqueHostIdentifier() {
			lock (resolutionInfoLock) {
				return uniqueHostId;
			}
		}

		public virtual ControllerInfo getControllerHostInfo() {
			lock (resolutionInfoLock) {
				return controllerInfo;
			}
		}

		public virtual AgentAccountInfo getAgentAccountInfo() {
			lock (resolutionInfoLock) {
				return accountInfo;
			}
		}

		public abstract string getName();

		public abstract void cleanUpAfterRun();

		public abstract void cancelResolution();

		public abstract void run();

		public abstract ControllerInfo.ControllerInfoMemento getControllerInfoMemento();

		public abstract bool resolutionPartiallyCompleted();
	}

}
