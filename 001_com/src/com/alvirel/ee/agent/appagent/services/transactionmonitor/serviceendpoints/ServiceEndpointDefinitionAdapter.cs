namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{

	using ServiceEndpointDefinition = com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition;
	using IMatchPointRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.IMatchPointRule;
	using CustomMatchPointDefinition = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.CustomMatchPointDefinition;

	/// <summary>
	/// Adapter class that makes ServiceEndpoint definitions pose as custom exit call or custom service definitions for the
	/// purpose of steady state match point resolution.
	/// 
	/// This classs name is a slight misnomer. This class is used as an adapter when registering
	/// ServiceEndpoint definitions, as well as when registering when ServiceEndpoint exclude definitions.
	/// See @see com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.ServiceEndpointMatcher.matches.
	/// 
	/// The reason we do not complete eliminate this and do away with it is that it would require far too
	/// many changes to existing com.alvirel classes. ServiceEndpointDefinition matching needed a significantly different
	/// code path in the matching algorithm which required changes there. And that check needs to happen somewhere for SEP
	/// definitions, so that is when an instance of this kind of class is created.
	/// 
	/// Another reason is that SEP match point rules only need to be resolved against MatchPointRule at com.alvirel.ee and so the name,
	/// while not entirely accurate (It adapts both as regular custom match point and as a SEP custom match point) is good enough and descriptive enough.
	/// </summary>
	public class ServiceEndpointDefinitionAdapter : CustomMatchPointDefinition
	{
	  /// <summary>
	  /// Every accessor reads through to this definition, so changes to it show up in the adapter.
	  /// </summary>
	  private ServiceEndpointDefinition @delegate;

	  public ServiceEndpointDefinitionAdapter(ServiceEndpointDefinition @delegate)
	  {
		this.@delegate = @delegate;
	  }

	  public override IMatchPointRule getMatchPointRule()
	  {
		// getMatchPointRule and isEnabled both go to this rule, so they always agree.
		return @delegate.getMatchPointRule();
	  }

	  public override string getEntryPointTypeString()
	  {
		return @delegate.getEntryPointTypeString();
	  }

	  public override string getName()
	  {
		// The name returned is the definition name of the wrapped definition.
		return @delegate.getDefinitionName();
	  }

	  public override bool isEnabled()
	  {
		return @delegate.getMatchPointRule().isEnabled();
	  }

	  /// <summary>
	  /// Hash and equality both come from the wrapped definition, so two adapters over equal
	  /// definitions count as the same key.
	  /// </summary>
	  public override int GetHashCode()
	  {
		return @delegate.GetHashCode();
	  }

	  /// @see com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition#equals(Object)
	  public override bool Equals(object other)
	  {
		// Only another adapter can be equal; a bare ServiceEndpointDefinition never is, even when
		// it is the wrapped one.
		if (other is ServiceEndpointDefinitionAdapter)
		{
		  ServiceEndpointDefinitionAdapter otherAdapter = (ServiceEndpointDefinitionAdapter)other;
		  return @delegate.Equals(otherAdapter.@delegate);
		}
		return false;
	  }

	  public virtual ServiceEndpointDefinition getDefinition()
	  {
		return @delegate;
	  }
	}

}
