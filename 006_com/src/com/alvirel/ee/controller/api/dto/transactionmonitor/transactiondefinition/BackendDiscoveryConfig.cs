namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
	using System.Collections.Generic;
	using System.Text;

	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;

	/// <summary>
	/// Defines the possible methods to identify a backend from an exit point call. It also includes the identity matcher that
	/// determines which of the options should be used automatically for backend discovery.
	/// <para>
	/// The identities are looked at in the given order, the first matching one is used.
	/// </para>
	/// </summary>
	public class BackendDiscoveryConfig : ASubHierarchicalConfigObject, RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		/// <summary>
		/// Per exit point type, this holds the ordered identity options and the conditions used for
		/// automatic backend discovery.
		/// </summary>
		private const long serialVersionUID = 1L;

		private BackendDiscoveryCondition[] discoveryConditions = null;

		private BackendIdentityOption[] identityOptions = null;

		private bool discoveryEnabled = false;

		private bool correlationEnabled = false;

		private bool supportsCorrelation = false;

		private int priority;

		private string exitPointType;

		private string exitPointSubType;

		/// <summary>
		/// The sub-type defaults to the exit point type itself. For example, type "HTTP" gives
		/// sub-type "HTTP".
		/// </summary>
		public BackendDiscoveryConfig(string name, string exitPointType, BackendIdentityOption[] identityOptions, bool discoveryEnabled, bool correlationEnabled, bool supportsCorrelation) : this(name, exitPointType, exitPointType, identityOptions, discoveryEnabled, correlationEnabled, supportsCorrelation)
		{
		}

		/// <summary>
		/// Priority starts at 0 and the conditions start as an empty array, so deepCopy can iterate
		/// them on objects built this way.
		/// </summary>
		public BackendDiscoveryConfig(string name, string exitPointType, string exitPointSubType, BackendIdentityOption[] identityOptions, bool discoveryEnabled, bool correlationEnabled, bool supportsCorrelation)
		{
			this.name = name;
			this.exitPointType = exitPointType;
			this.exitPointSubType = exitPointSubType;
			this.identityOptions = identityOptions;
			this.discoveryEnabled = discoveryEnabled;
			this.correlationEnabled = correlationEnabled;
			this.supportsCorrelation = supportsCorrelation;
			this.priority = 0;
			// An empty array, not null, keeps later iteration from throwing.
			this.discoveryConditions = new BackendDiscoveryCondition[0];
		}

		/// <summary>
		/// The arrays stay null here. They must be set before deepCopy or ToString iterates them.
		/// </summary>
		public BackendDiscoveryConfig()
		{
			//empty constructor used for DB persistence
		}

		// copy routine
		public virtual void deepCopy(BackendDiscoveryConfig dto)
		{
			base.deepCopy(dto);
			List<BackendIdentityOption> identityOptionsList = new List<BackendIdentityOption>();
			// Iteration keeps the array order, which matters because options are tried in order
			// and the first match wins.
			foreach (BackendIdentityOption identityOption in identityOptions)
			{
				BackendIdentityOption currentCopy = new BackendIdentityOption();
				identityOption.deepCopy(currentCopy);
				identityOptionsList.Add(currentCopy);
			}
			List<BackendDiscoveryCondition> conditionOptionsList = new List<BackendDiscoveryCondition>();
			foreach (BackendDiscoveryCondition discoveryCondition in discoveryConditions)
			{
				BackendDiscoveryCondition currentCopy = new BackendDiscoveryCondition();
				discoveryCondition.deepCopy(currentCopy);
				conditionOptionsList.Add(currentCopy);
			}
			dto.setIdentityOptions(CollectionHelper.collectionToArray(identityOptionsList, new BackendIdentityOption[identityOptionsList.Count]));
			dto.setDiscoveryConditions(CollectionHelper.collectionToArray(conditionOptionsList, new BackendDiscoveryCondition[conditionOptionsList.Count]));
			dto.setDiscoveryEnabled(discoveryEnabled);
			dto.setCorrelationEnabled(correlationEnabled);
			dto.setSupportsCorrelation(supportsCorrelation);
			// This repeats the name the base copy already set, so the result is the same.
			dto.setName(name);
			dto.setPriority(priority);
			dto.setExitPointType(exitPointType);
			dto.setExitPointSubType(exitPointSubType);
		}

		/// <returns> an array of identity options, in order, that should be tried. </returns>
		public virtual BackendIdentityOption[] getIdentityOptions()
		{
			return identityOptions;
		}

		/// <param name="identityOptions"> an array of identity options, in order that should be tried. </param>
		public virtual void setIdentityOptions(BackendIdentityOption[] identityOptions)
		{
			this.identityOptions = identityOptions;
		}

		/// <returns> the discoveryConditions </returns>
		public virtual BackendDiscoveryCondition[] getDiscoveryConditions()
		{
			return discoveryConditions;
		}

		/// <param name="discoveryConditions"> the discoveryConditions to set </param>
		public virtual void setDiscoveryConditions(BackendDiscoveryCondition[] discoveryConditions)
		{
			this.discoveryConditions = discoveryConditions;
		}

		/// <returns> whether the automatic backend discovery is enabled </returns>
		public virtual bool isDiscoveryEnabled()
		{
			return discoveryEnabled;
		}

		/// <param name="discoveryEnabled"> whether the automatic backend discovery is enabled </param>
		public virtual void setDiscoveryEnabled(bool discoveryEnabled)
		{
			this.discoveryEnabled = discoveryEnabled;
		}

		/// <returns> whether the correlation is enabled (if supported) </returns>
		public virtual bool isCorrelationEnabled()
		{
			return correlationEnabled;
		}

		/// <param name="correlationEnabled"> whether the correlation is enabled (if supported) </param>
		public virtual void setCorrelationEnabled(bool correlationEnabled)
		{
			this.correlationEnabled = correlationEnabled;
		}

		/// <returns> if correlation is supported at all </returns>
		public virtual bool isSupportsCorrelation()
		{
			return supportsCorrelation;
		}

		/// <param name="supportsCorrelation"> for setting whether this backend supports correlation </param>
		public virtual void setSupportsCorrelation(bool supportsCorrelation)
		{
			this.supportsCorrelation = supportsCorrelation;
		}

		/// <returns> the priority as an integer </returns>
		public virtual int getPriority()
		{
			return priority;
		}

		/// <param name="priority"> the priority as a higher ordering integer </param>
		public virtual void setPriority(int priority)
		{
			this.priority = priority;
		}

		/// <returns> the exitPointType </returns>
		public virtual string getExitPointType()
		{
			return exitPointType;
		}

		/// <param name="exitPointType"> the exitPointType to set </param>
		public virtual void setExitPointType(string exitPointType)
		{
			this.exitPointType = exitPointType;
		}

		public virtual string getExitPointSubType()
		{
			return exitPointSubType;
		}

		public virtual void setExitPointSubType(string exitPointSubType)
		{
			this.exitPointSubType = exitPointSubType;
		}

		public override string ToString()
		{
			// Logging output; the arrays are rendered through the helper, so their contents appear
			// inline.
			StringBuilder sb = new StringBuilder("BackendDiscoveryConfig{");
			sb.Append("discoveryConditions=").Append(CollectionHelper.arrayToString(discoveryConditions));
			sb.Append(", identityOptions=").Append(CollectionHelper.arrayToString(identityOptions));
			sb.Append(", discoveryEnabled=").Append(discoveryEnabled);
			sb.Append(", correlationEnabled=").Append(correlationEnabled);
			sb.Append(", supportsCorrelation=").Append(supportsCorrelation);
			sb.Append(", priority=").Append(priority);
			sb.Append(", exitPointType='").Append(exitPointType).Append('\'');
			sb.Append(", exitPointSubType='").Append(exitPointSubType).Append('\'');
			sb.Append('}');
			return sb.ToString();
		}
	}
}
