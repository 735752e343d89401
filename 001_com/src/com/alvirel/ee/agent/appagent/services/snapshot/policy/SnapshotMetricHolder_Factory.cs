using System;
using AlviRel.Common;
using IMetricHandler = com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IMetricHandler;

namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{

	/// <summary>
	/// <seealso cref="global::dagger.internal.Factory"/> implementation for {@link
	/// com.alvirel.ee.agent.appagent.services.snapshot.policy.SnapshotMetricHolder}, supporting creation of
	/// <seealso cref="SnapshotMetricHolder"/> instances via <seealso cref="#create(ClassFactory)"/>.
	/// 
	/// <para>This factory is <code>public</code> and its <code>create(...)</code> method can be statically referenced as
	/// an implementation of factory providers, as annotated for injection by Dagger 2.
	/// 
	/// </para>
	/// </summary>
	public sealed class SnapshotMetricHolder_Factory : global::dagger.@internal.Factory<SnapshotMetricHolder>, IServiceProvider<SnapshotMetricHolder>
	{
	  private readonly IServiceProvider<IMetricHandler> metricHandlerProvider;

	  /// <summary>
	  /// Stores the metric handler provider; resolution is deferred until Get.
	  /// </summary>
	  public SnapshotMetricHolder_Factory(IServiceProvider<IMetricHandler> metricHandlerProvider)
	  {
		this.metricHandlerProvider = metricHandlerProvider;
	  }

	  public SnapshotMetricHolder Get()
	  {
		// Returns a fresh holder on every call, each wrapping whatever the provider returns then.
		return new SnapshotMetricHolder(metricHandlerProvider.Get());
	  }

	  /// <summary>
	  /// Static construction path used by injection wiring; it does not resolve the provider.
	  /// </summary>
	  public static global::dagger.@internal.Factory<SnapshotMetricHolder> create(IServiceProvider<IMetricHandler> metricHandlerProvider)
	  {
		return new SnapshotMetricHolder_Factory(metricHandlerProvider);
	  }
	}
}
