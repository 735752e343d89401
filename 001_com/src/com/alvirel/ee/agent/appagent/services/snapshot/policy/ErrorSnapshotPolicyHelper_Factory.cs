using System;
using AlviRel.Common;
using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;

namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{

	/// <summary>
	/// <see cref="dagger.internal.Factory"/> implementation for {@link
	/// com.alvirel.ee.agent.appagent.services.snapshot.policy.ErrorSnapshotPolicyHelper}, supporting creation of
	/// <seealso cref="ErrorSnapshotPolicyHelper"/> instances via <seealso cref="#create(ClassFactory)"/>.
	/// 
	/// <para>This factory is <code>public</code> and its <code>create(...)</code> method can be statically referenced as
	/// an implementation of factory providers, as annotated for injection by Dagger 2.
	/// 
	/// </para>
	/// </summary>
	public sealed class ErrorSnapshotPolicyHelper_Factory : global::dagger.@internal.Factory<ErrorSnapshotPolicyHelper>, IServiceProvider<ErrorSnapshotPolicyHelper>
	{
	  private readonly IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider;

	  /// <summary>
	  /// Holds the provider, not an instance, so every Get call resolves its dependency again.
	  /// </summary>
	  public ErrorSnapshotPolicyHelper_Factory(IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider)
	  {
		this.agentSchedulerManagerProvider = agentSchedulerManagerProvider;
	  }

	  public ErrorSnapshotPolicyHelper Get()
	  {
		// Each call builds a new helper; no instance is cached by this factory.
		return new ErrorSnapshotPolicyHelper(agentSchedulerManagerProvider.Get());
	  }

	  /// <summary>
	  /// Static entry point equivalent to the constructor, typed as the Dagger factory interface.
	  /// </summary>
	  public static global::dagger.@internal.Factory<ErrorSnapshotPolicyHelper> create(IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider)
	  {
		return new ErrorSnapshotPolicyHelper_Factory(agentSchedulerManagerProvider);
	  }
	}
}
