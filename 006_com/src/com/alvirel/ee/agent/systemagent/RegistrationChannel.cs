/*
 * Registers the agent with the controller over REST and polls whether the controller wants it to
 * register again. The constructor fixes the connection target and the identity to send.
 * registerMachine builds a registration request and sends it; on a reply carrying initialization
 * info, it stores the machine, agent and node IDs and sets the registered flag that the getters
 * expose. checkIfReregistrationRequested sends the machine and agent IDs held from that reply, so
 * it is meant to run after a registration. A ticket it returns can be passed back to
 * registerMachine to register again, possibly under new names. Failures after each request object
 * is built are logged at Debug or Warn rather than thrown.
 */
namespace com.alvirel.ee.agent.systemagent
{
using AgentRESTRequestFactory = com.alvirel.ee.agent.appagent.kernel.AgentRestRequestFactory;
using AgentRegistrationInfo = com.alvirel.ee.agent.resolver.AgentRegistrationInfo;
using AgentType = com.alvirel.ee.controller.api.constants.AgentType;
using ReregisterNodeTicket = com.alvirel.ee.controller.api.dto.ReregisterNodeTicket;
using com.alvirel.ee.util.csspecific.collections;
using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
using ISystemAgentRegistrationRequest = com.alvirel.ee.rest.controller.request.spi.ISystemAgentRegistrationRequest;

using ISystemAgentReregistrationRequest = com.alvirel.ee.rest.controller.request.spi.ISystemAgentReregistrationRequest;
using ResponseReadException = com.alvirel.ee.rest.ResponseReadException;
using IHttpExecutionResponse = com.alvirel.ee.util.spi.IHttpExecutionResponse;
using ILogger = AlviRel.Log.ILogger;
using HttpCommunicator = AlviRel.Controller_api.Communication.Http.HttpCommunicator;


	/// <summary>  This is the initiator of a channel for the registration of the agent with the controller
	/// </summary>
	public class RegistrationChannel
	{
		private readonly ILogger logger;

		private readonly string controllerHost;

		private readonly int controllerPort;

		private readonly string resolvedHostInfo;

		private readonly AgentRegistrationInfo agentRegistrationInfo;

		private readonly string installDir;

		private readonly string agentVersion;

		private readonly ADMap<string, string> agentProperties;

		private readonly AgentType? agentType;

		/// <summary>
		/// The volatile fields are written by registerMachine or switchReregistrationCheckDisabled
		/// and read through the getters or the reregistration check, so a write on one thread is
		/// visible to reads on another without locking.
		/// </summary>
		private volatile string machineID;

		private volatile string agentID;

		private volatile string nodeID;

		/// <summary>
		/// Set to true only in registerMachine after a reply with initialization info; nothing in
		/// this class sets it back to false.
		/// </summary>
		private volatile bool registered;

		private volatile string accountKey;

		private volatile bool isReregistrationCheckDisabled;

		/// <summary>
		/// The flag goes through switchReregistrationCheckDisabled instead of a plain assignment,
		/// so the starting state is logged like any later change. The logger must be assigned
		/// before that call because the call uses it.
		/// </summary>
		public RegistrationChannel(string controllerHost, int controllerPort, string resolvedHostInfo, AgentRegistrationInfo agentRegistrationInfo, AgentType? agentType, string installDir, string agentVersion, ADMap<string, string> agentProperties, bool isReregistrationCheckDisabled, ILogger logger)
		{
			this.controllerHost = controllerHost;
			this.controllerPort = controllerPort;
			this.resolvedHostInfo = resolvedHostInfo;
			this.agentRegistrationInfo = agentRegistrationInfo;
			this.agentType = agentType;
			this.installDir = installDir;
			this.agentVersion = agentVersion;
			this.agentProperties = agentProperties;
			this.logger = logger;
			switchReregistrationCheckDisabled(isReregistrationCheckDisabled);
		}

		public virtual bool isRegistered()
		{
			return registered;
		}

		public virtual string getMachineID()
		{
			return machineID;
		}

		public virtual string getAgentID()
		{
			return agentID;
		}

		public virtual string getNodeID()
		{
			return nodeID;
		}

		public virtual void switchReregistrationCheckDisabled(bool isDisabled)
		{
			logger.Info( $"Reregistration Check is : [{(isDisabled ? "disabled" : "enabled")}].");
			isReregistrationCheckDisabled = isDisabled;
		}

		/// <summary>
		/// Returns null in several cases: the check is disabled; the controller cannot be reached
		/// or answers with an empty body, an exception or a non-OK status; the reply does not ask
		/// for reregistration; or an exception is caught. Otherwise it returns a ticket. It sends
		/// the machineID and agentID stored by a successful registerMachine, which are still null
		/// before one.
		/// </summary>
		public virtual ReregisterNodeTicket checkIfReregistrationRequested()
		{
			if (isReregistrationCheckDisabled)
			{
				return null;
			}
			ReregisterNodeTicket ret = null;
			ISystemAgentReregistrationRequest reregistrationRequest = AgentRESTRequestFactory.getAgentRESTRequestFactory().getSystemAgentReregistrationRequest(controllerHost, controllerPort, machineID, agentID, logger);
			try
			{
				logger.Debug("Sending agent re-registration request");
				IHttpExecutionResponse response = reregistrationRequest.sendRequest();
				// The conditions are tested left to right, so the body is read only on a non-null
				// response; an empty body counts the same as no answer.
				if ((response == null) || (response.getResponseBody() == null) || StringOperations.isEmpty(response.getResponseBody()) || response.isExceptionHappened() || response.isStatusNotOk())
				{
					logger.Debug("Could not connect to the controller/invalid response from controller, cannot determine if agent should re-register");
					return null;
				}
				logger.Debug( $"Response received for re-registration request from controller [{response.getResponseBody()}]");
				try
				{
					ISystemAgentReregistrationRequest iSystemAgentReregistrationRequest = AgentRESTRequestFactory.getAgentRESTRequestFactory().getSystemAgentReregistrationResponse(response, logger);
					if (iSystemAgentReregistrationRequest.isSystemAgentReregistrationRequested())
					{
						ret = iSystemAgentReregistrationRequest.getReregisterNodeTicket();
						// A request without a ticket still yields a non-null ticket with moveNode
						// false, so the caller can tell "register again in place" apart from null,
						// which means nothing to do.
						if (ret == null)
						{
							ret = new ReregisterNodeTicket();
							ret.setMoveNode(false);
						}
					}
				}
				catch (ResponseReadException e)
				{
					logger.Debug( e, "Error reading response for agent re-registration request");
				}
			}
			catch (System.Exception e)
			{
				logger.Debug( e, "Error checking if agent should re-reregister ");
			}
			return ret;
		}

		/// <summary>
		/// Sends one registration request and records the outcome in the fields; on every handled
		/// failure it returns normally, so callers learn the result only from isRegistered and the
		/// getters. A ticket with moveNode set replaces the configured application, tier and node
		/// names with the ticket's new ones and is attached to the request. A null ticket, or one
		/// without moveNode, uses the names given to the constructor.
		/// </summary>
		public virtual void registerMachine(ReregisterNodeTicket ticket)
		{
			logger.Info( $"using controller host [{controllerHost}]; controller port [{controllerPort}]");

			// This factory call sits outside the try block, so an exception raised while creating
			// the request reaches the caller.
			ISystemAgentRegistrationRequest registrationRequest = AgentRESTRequestFactory.getAgentRESTRequestFactory().getSystemAgentRegistrationRequest(controllerHost, controllerPort, logger);
			try
			{
				registrationRequest.setHostIdentifyingInfo(resolvedHostInfo);
				logger.Info( $"setting unique host information Host Name [{resolvedHostInfo}]");
				registrationRequest.setAgentVersion(agentVersion);
				logger.Info( $"setting agent version [{agentVersion}]");
				registrationRequest.setAgentProperties(agentProperties);
				logger.Info( $"setting agent properties [{agentProperties}]");
				registrationRequest.setInstallDir(installDir);
				logger.Info( $"setting agent install dir [{installDir}]");		
				registrationRequest.setAgentType(agentType);
				logger.Info( $"setting agent type [{agentType}]");
				AgentRegistrationInfo @ref;
				if ((ticket != null) && ticket.isMoveNode())
				{
					@ref = new AgentRegistrationInfo(ticket.getNewApplicationName(), ticket.getNewComponentName(), ticket.getNewNodeName(), false);
					registrationRequest.setReregisterNodeTicket(ticket);
				}
				else
				{
					@ref = this.agentRegistrationInfo;
				}
				string tierName = @ref.getApplicationComponentName();
				string nodeName = @ref.getApplicationComponentNodeName();
				registrationRequest.setForceAgentRegistrationConfig(@ref.isForceAgentRegistrationConfig());
				// Multiple-application registration sends the whole set and skips the single name;
				// otherwise a null single name is left unset on the request.
				if (@ref.isMultipleApplicationRegistration())
				{
					ADHashSet<string> applicationNames = @ref.getApplicationNames();

					registrationRequest.setSetOfApplicationNames(applicationNames);
					logger.Info( $"setting agent application(s) {applicationNames}");
				}
				else
				{
					string applicationName = @ref.getApplicationName();
					if (applicationName != null)
					{
						registrationRequest.setApplicationName(applicationName);
						logger.Info( $"setting agent application [{applicationName}]");
					}
				}
				// Null tier or node names are left off the request rather than sent empty.
				if (tierName != null)
				{
					registrationRequest.setApplicationComponentName(tierName);
					logger.Info( $"setting agent tier name [{tierName}]");
				}
				if (nodeName != null)
				{
					registrationRequest.setApplicationComponentNodeName(nodeName);
					logger.Info( $"setting agent node name [{nodeName}]");
				}
				logger.Info("Sending Registration request");
				IHttpExecutionResponse response = registrationRequest.sendRequest();
				// Returning here leaves registered and the stored IDs unchanged, so values from an
				// earlier success stay in place.
				if ((response == null) || (response.getResponseBody() == null) || StringOperations.isEmpty(response.getResponseBody()) || response.isExceptionHappened() || response.isStatusNotOk())
				{
					logger.Warn("Could not connect to the controller/invalid response from controller, cannot get registration information");
					return;
				}
				logger.Debug("Response received for registration request from controller");
				try
				{
					ISystemAgentRegistrationRequest resp = AgentRESTRequestFactory.getAgentRESTRequestFactory().getSystemAgentRegistrationResponse(response, logger);
					// The account key is taken from every parsed reply, even one without
					// initialization info.
					accountKey = resp.getAccountKey();
					// This block only logs how an attempted auto-registration went; the fields are
					// updated by the check below whether or not full registration info was given.
					if (@ref.isFullAgentRegistrationInfoSpecified(agentType))
					{
						logger.Info( $"Auto agent registration attempted: Application Name [{@ref.getApplicationNamesAsString()}] Component Name [{tierName}] Node Name [{nodeName}]");
						if (resp.hasInitializationInfo())
						{
							logger.Info("Auto agent registration SUCCEEDED!");
						}
						else
						{
							logger.Warn("Auto agent registration FAILED! Check the controller log for details.");
						}
					}
					if (resp.hasInitializationInfo())
					{
						machineID = resp.getMachineID();
						ADMap<string, string> map = resp.getAgentProperties();
						if (map != null)
						{
							// The agent ID comes only from the reply's property map under the key
							// agent-id; with no map it keeps its previous value.
							agentID = map.get("agent-id");
						}
						nodeID = resp.getNodeID();
						logger.Debug( $"Registration information received Machine ID[{machineID}], registered agent.");
						registered = true;
					}
				}
				catch (ResponseReadException e)
				{
					logger.Debug( e, "Error reading response for agent registration request");
				}
			}
			catch (System.Exception e)
			{
				logger.Debug( e, "Error registering application server ");
			}
		}

		public virtual string getAccountKey()
		{
			return accountKey;
		}
	}

}
