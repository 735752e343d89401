/*
 * Wraps a controller-supplied backend discovery config, copying its scalar settings and arrays at
 * construction, then lets init build per-option agent data. init walks a list of identity options
 * and fills three arrays, naming options, id properties and match conditions, all aligned by index
 * with that list. A slot stays null when its option is null or has no match. The getters expose
 * those arrays, so init must run before getIdProperties, getMatchConditions or getNamingOptions
 * return anything but null.
 */
using System;
using System.Linq;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig
{
	using BackendDiscoveryCondition = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BackendDiscoveryCondition;
	using BackendDiscoveryConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BackendDiscoveryConfig;
	using BackendIdentityOption = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BackendIdentityOption;
	using StringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;
	using ADMap = com.alvirel.ee.util.csspecific.collections.ADMap<string, string>;

	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;

	public class AgentBackendDiscoveryConfig
	{
		private static readonly ILogger logger = new LazyLogger ("com.alvirel.AgentBackendDiscovery");

		private readonly bool discoveryEnabled;
		private readonly bool correlationEnabled;

		private readonly bool supportsCorrelation;

		/// <summary>
		/// Not readonly, because setPriority can change it after construction; isCustom reads it.
		/// </summary>
		private int priority;

		private readonly string exitPointType;

		private readonly string name;

		private readonly BackendDiscoveryCondition[] discoveryConditions;

		private string[] idProperties;

		private StringMatch[] matchConditions;

		private readonly BackendIdentityOption[] backendIdentityOptions;

		/// <summary>
		/// Set to true by init when any option has a discovery condition. Nothing here resets it to
		/// false.
		/// </summary>
		private bool matchCondition;

		private BackendIdentityHelper.AgentBackendIdentityOption[] namingOptions;

		/// <summary>
		/// Kept so that init can re-read identity options and discovery conditions from the source
		/// config.
		/// </summary>
		private readonly BackendDiscoveryConfig @delegate;

		public AgentBackendDiscoveryConfig (BackendDiscoveryConfig backendConfig)
		{
			this.@delegate = backendConfig;
			this.name = backendConfig.getName ();
			this.discoveryEnabled = backendConfig.isDiscoveryEnabled ();
			this.correlationEnabled = backendConfig.isCorrelationEnabled ();
			this.supportsCorrelation = backendConfig.isSupportsCorrelation ();
			this.priority = backendConfig.getPriority ();
			this.exitPointType = backendConfig.getExitPointType ();
			this.discoveryConditions = backendConfig.getDiscoveryConditions ();
			this.backendIdentityOptions = backendConfig.getIdentityOptions ();
		}

		/// <summary>
		/// Uses the controller's own options as the defaults and passes no name map, so each id
		/// property becomes the matched option's name.
		/// </summary>
		public virtual void init ()
		{
			init (@delegate.getIdentityOptions () ?? new BackendIdentityOption[0], null);
		}

		public virtual void init (BackendIdentityOption[] defaultBios, ADMap defaultNameVsIdProperty)
		{
			// The three arrays are parallel to defaultBios. For example, with defaults [HOST,
			// PORT], a null map and a controller offering only HOST, the result is namingOptions
			// [agent HOST, null] and idProperties ["HOST", null], and an info message is logged
			// for PORT.
			namingOptions = new BackendIdentityHelper.AgentBackendIdentityOption[defaultBios.Length];
			idProperties = new string[defaultBios.Length];
			matchConditions = new StringMatch[defaultBios.Length];
			for (int i = 0; i < defaultBios.Length; i++) {
				BackendIdentityOption bio = defaultBios [i];
				// A null default leaves index i null in all three arrays.
				if (bio == null) {
					logger.Warn ("One of the agent backend identity namingOptions is null");
					continue;
				}
				bool foundMatch = false;
				BackendIdentityOption[] identityOptions = @delegate.getIdentityOptions ();
				if (identityOptions != null && identityOptions.Length != 0) {
					foreach (BackendIdentityOption controllerBio in identityOptions) {
						if (bio.getName ().Equals (controllerBio.getName ())) {
							foundMatch = true;
							BackendIdentityHelper.AgentBackendIdentityOption agentIdentityOption = BackendIdentityHelper.createAgentBackendIdentityOption (controllerBio);
							namingOptions [i] = agentIdentityOption;
							string idProperty;
							// A non-empty map translates the option name into the id property. An
							// empty or null map uses the name itself.
							if (defaultNameVsIdProperty != null && defaultNameVsIdProperty.Count != 0) {
								idProperty = defaultNameVsIdProperty.get (controllerBio.getName ());
							} else {
								idProperty = controllerBio.getName ();
							}
							// A missing map entry leaves idProperties[i] null even though
							// namingOptions[i] was already filled.
							if (idProperty == null) {
								break;
							}
							idProperties [i] = idProperty;
							break;
						}
					}
					// This message is only reached when the controller sent at least one identity
					// option. With none, unmatched defaults are skipped silently.
					if (!foundMatch) {
						string msg = "Backend identity option [{0}] is not supported by controller version.";
						logger.Info (string.Format(msg, bio.getName ()));
					}
				}
				// Only the first condition whose identity name equals the option's name is kept
				// for index i.
				if (@delegate.getDiscoveryConditions () != null) {
					foreach (BackendDiscoveryCondition backendDiscoveryCondition in @delegate.getDiscoveryConditions ()) {
						if (bio.getName ().Equals (backendDiscoveryCondition.getIdentityName ())) {
							StringMatch match = backendDiscoveryCondition.getMatch ();
							if (bio.getName ().Equals (backendDiscoveryCondition.getIdentityName ())) {
								matchConditions [i] = match;							
								matchCondition = true;
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// A priority of zero or less counts as not custom.
		/// </summary>
		public virtual bool isCustom ()
		{
			return priority > 0;
		}

		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder ();
			sb.Append ("Config Name " + this.getName () + " priority " + this.getPriority () + " identity namingOptions ");
			// Null arrays are replaced with empty ones, so the text can still be built when the
			// source config had no options or conditions.
			foreach (BackendIdentityOption option in this.getBackendIdentityOptions () ?? new BackendIdentityOption[0]) {
				sb.Append (option.ToString () + " : ");
			}
			sb.Append (" and discovery conditions");
			foreach (BackendDiscoveryCondition condition in this.getDiscoveryConditions () ?? new BackendDiscoveryCondition[0]) {
				sb.Append (condition.ToString () + " : ");
			}
			return sb.ToString ();
		}

		public virtual bool hasConditions ()
		{
			return matchCondition;
		}

		public virtual string getName ()
		{
			return name;
		}

		public virtual int getPriority ()
		{
			return priority;
		}

		public virtual void setPriority (int priority)
		{
			this.priority = priority;
		}

		public virtual bool isDiscoveryEnabled ()
		{
			return discoveryEnabled;
		}

		public virtual BackendDiscoveryCondition[] getDiscoveryConditions ()
		{
			return discoveryConditions;
		}

		public virtual bool isCorrelationEnabled ()
		{
			return correlationEnabled;
		}

		public virtual BackendIdentityOption[] getBackendIdentityOptions ()
		{
			return backendIdentityOptions;
		}

		/// <summary>
		/// Returns the array itself, not a copy, so callers see later init results and share any
		/// changes they make.
		/// </summary>
		public virtual string[] getIdProperties ()
		{
			return idProperties;
		}

		public virtual StringMatch[] getMatchConditions ()
		{
			return matchConditions;
		}

		public virtual BackendIdentityHelper.AgentBackendIdentityOption[] getNamingOptions ()
		{
			return namingOptions;
		}

		public virtual BackendDiscoveryConfig getBackendDiscoveryConfig ()
		{
			return @delegate;
		}

	}
}
