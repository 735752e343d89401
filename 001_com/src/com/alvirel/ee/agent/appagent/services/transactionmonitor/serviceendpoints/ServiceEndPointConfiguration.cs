/*
 * Holds the service endpoint settings in three groups: exclude definitions, custom definitions and
 * match configs. Each group has a volatile flag that records whether any entry in it is enabled. A
 * setter ignores a null argument and keeps the previous list and flag. Otherwise the definition
 * setters wrap each entry in a ServiceEndpointDefinitionAdapter, sort by descending priority and
 * only then replace the field, while match configs are stored as given. The getters return the
 * stored list itself, and isEnabled is true when any flag is set.
 */
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{

	using ServiceEndpointDefinition = com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition;
	using ServiceEndpointMatchConfig = com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointMatchConfig;
	using CustomMatchPointDefinition = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.CustomMatchPointDefinition;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;

	public class ServiceEndPointConfiguration
	{
	  /// <summary>
	  /// Each flag is true only when the latest non-null list for its group held at least one
	  /// enabled entry. volatile makes a value written by a setter visible to threads that call
	  /// isEnabled.
	  /// </summary>
	  private volatile bool sepDefsEnabled;
	  private volatile bool sepExcludedDefEnabled;
	  private volatile bool sepMatchConfigsEnabled;

	  /// <summary>
	  /// This class replaces these lists whole and never reorders them after assignment. A caller
	  /// holding a list returned earlier keeps the old contents after an update.
	  /// </summary>
	  private IList<CustomMatchPointDefinition> serviceEndpointExcludedDefinitions = new List<CustomMatchPointDefinition>();

	  private IList<CustomMatchPointDefinition> customServiceEndpointDefinitionsSortedByPriority = new List<CustomMatchPointDefinition>();


	  /// <summary>
	  /// Holds the list of ServiceEndpointMatchConfig retrieved from Controller
	  /// </summary>
	  private IList<ServiceEndpointMatchConfig> serviceEndpointMatchConfigs = new List<ServiceEndpointMatchConfig>();

	  public virtual IList<CustomMatchPointDefinition> getServiceEndpointExcludedDefinitions()
	  {
		return serviceEndpointExcludedDefinitions;
	  }

	  public virtual IList<CustomMatchPointDefinition> getCustomMatchPointDefinitions()
	  {
		return customServiceEndpointDefinitionsSortedByPriority;
	  }

	  public virtual IList<ServiceEndpointMatchConfig> getServiceEndpointMatchConfigs()
	  {
		return serviceEndpointMatchConfigs;
	  }

	  public virtual void setServiceEndpointExcludeDefinitions(IList<ServiceEndpointDefinition> excludedServiceEndpointDefinitions)
	  {
		// An empty input list stores an empty list and sets the flag to false, while null changes
		// nothing.
		bool serviceEndpointExcludedDefEnabled = false;
		if (excludedServiceEndpointDefinitions == null)
		{
		  return;
		}
		IList<CustomMatchPointDefinition> customServiceEndpointDefinitionsSortedByPriority = new List<CustomMatchPointDefinition>();
		foreach (ServiceEndpointDefinition sepDefinition in excludedServiceEndpointDefinitions)
		{
		  customServiceEndpointDefinitionsSortedByPriority.Add(new ServiceEndpointDefinitionAdapter(sepDefinition));
		  // Enabled state is read from the wrapped definition's match point rule, so every
		  // definition must have a non-null rule.
		  if (sepDefinition.getMatchPointRule().isEnabled())
		  {
			serviceEndpointExcludedDefEnabled = true;
		  }
		}
		customServiceEndpointDefinitionsSortedByPriority = this.sortByPriority(customServiceEndpointDefinitionsSortedByPriority);
		// The field is assigned only after sorting, so readers never get the unsorted list.
		this.serviceEndpointExcludedDefinitions = customServiceEndpointDefinitionsSortedByPriority;
		this.sepExcludedDefEnabled = serviceEndpointExcludedDefEnabled;
	  }

	  public virtual void setServiceEndpointDefinitions(IList<ServiceEndpointDefinition> newServiceEndpointDefinitions)
	  {
		bool bSepDefsEnabled = false;
		if (newServiceEndpointDefinitions == null)
		{
		  return;
		}
		IList<CustomMatchPointDefinition> customServiceEndpointDefinitionsSortedByPriority = new List<CustomMatchPointDefinition>();
		foreach (ServiceEndpointDefinition sepDefinition in newServiceEndpointDefinitions)
		{
		  customServiceEndpointDefinitionsSortedByPriority.Add(new ServiceEndpointDefinitionAdapter(sepDefinition));
		  if (sepDefinition.getMatchPointRule().isEnabled())
		  {
			bSepDefsEnabled = true;
		  }
		}
		customServiceEndpointDefinitionsSortedByPriority = this.sortByPriority(customServiceEndpointDefinitionsSortedByPriority);
		// This is the same build, sort and swap sequence as the exclude setter, but its result is
		// returned by getCustomMatchPointDefinitions.
		this.customServiceEndpointDefinitionsSortedByPriority = customServiceEndpointDefinitionsSortedByPriority;
		sepDefsEnabled = bSepDefsEnabled;
	  }

	  public virtual void setServiceEndpointMatchConfigs(IList<ServiceEndpointMatchConfig> newServiceEndpointMatchConfigs)
	  {
		bool sepMatchConfigsEnabled = false;
		if (newServiceEndpointMatchConfigs == null)
		{
		  return;
		}
		foreach (ServiceEndpointMatchConfig matchConfig in newServiceEndpointMatchConfigs)
		{
		  if (matchConfig.isEnabled())
		  {
			sepMatchConfigsEnabled = true;
		  }
		}
		// The caller's list is stored without wrapping, copying or sorting. Later changes the
		// caller makes to it show through getServiceEndpointMatchConfigs.
		serviceEndpointMatchConfigs = newServiceEndpointMatchConfigs;
		this.sepMatchConfigsEnabled = sepMatchConfigsEnabled;
	  }

	  public virtual bool isEnabled()
	  {
		// All three flags are false before any setter has run, so the configuration starts out
		// disabled.
		return sepMatchConfigsEnabled || sepDefsEnabled || sepExcludedDefEnabled;
	  }

	  public override string ToString()
	  {
		return "ServiceEndPointConfiguration { " + "isEnabled=" + isEnabled() + ", customServiceEndpointDefinitions=" + (customServiceEndpointDefinitionsSortedByPriority == null ? null : customServiceEndpointDefinitionsSortedByPriority.ToString()) + ", serviceEndpointMatchConfigs=" + (serviceEndpointMatchConfigs == null ? null : serviceEndpointMatchConfigs.ToString()) + " }";
	  }

	  private IList<CustomMatchPointDefinition> sortByPriority(IList<CustomMatchPointDefinition> customTransactions)
	  {
		if (customTransactions == null)
		{
		  return new List<CustomMatchPointDefinition>();
		}
		// The list passed in is sorted and returned, so the result is the caller's own list
		// object, not a new one.
		CollectionHelper.sort(customTransactions, new CustomMatchPointDefinitionComparator());
		return customTransactions;
	  }

	  internal class CustomMatchPointDefinitionComparator : IComparer<CustomMatchPointDefinition>
	  {
		public virtual int Compare(CustomMatchPointDefinition def1, CustomMatchPointDefinition def2)
		{
		  // Subtracting def1's priority from def2's orders by descending priority. For priorities
		  // 5 and 3, Compare returns 3 - 5 = -2, so the priority-5 definition comes first.
		  return def2.getMatchPointRule().getPriority() - def1.getMatchPointRule().getPriority();
		}
	  }

	}

}
