/*
 * Supplies NewTransactionDelegate objects to the container from eleven dependency providers plus a
 * members injector. Get resolves ten of the providers at once, in constructor-argument order. The
 * TransactionMonitoringService provider is instead passed as a DoubleCheckHelper.lazy wrapper. The
 * new delegate then goes through the members injector, and that result is returned. The
 * constructor and the static create method take the same twelve arguments in the same order and
 * store them unchanged for later Get calls.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async2;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.agent.configuration.spi;
using dagger;
using dagger.@internal;
using JetBrains.Annotations;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api
{
  public sealed class NewTransactionDelegate_Factory : Factory<NewTransactionDelegate>, IServiceProvider<NewTransactionDelegate>
  {
    /// <summary>
    /// Applied after construction in Get, so members it sets are present on the returned delegate
    /// but cannot be used from inside the NewTransactionDelegate constructor.
    /// </summary>
    private readonly MembersInjector<NewTransactionDelegate> newTransactionDelegateMembersInjector;
    private readonly IServiceProvider<IConfigManager> configManagerProvider;
    private readonly IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;
    private readonly IServiceProvider<NewTransactionIdManager> idManagerProvider;
    private readonly IServiceProvider<CustomExternalCallDelegate> customExternalCallDelegateProvider;
    private readonly IServiceProvider<AsyncCorrelationADDRepository> asyncCorrelationADDRepositoryProvider;
    private readonly IServiceProvider<AsyncPayloadContextMap> asyncPayloadContextMapProvider;
    private readonly IServiceProvider<ThreadLocalManager> threadLocalManagerProvider;
    private readonly IServiceProvider<AsyncTransactionUtil> asyncTransactionUtilProvider;
    private readonly IServiceProvider<DisablingHeaderReader> disablingHeaderReaderProvider;
    private readonly IServiceProvider<ServiceEndpointDetector> serviceEndpointDetectorProvider;
    /// <summary>
    /// Unlike the other ten providers, this one is never resolved directly by Get; it reaches the
    /// delegate only inside the DoubleCheckHelper.lazy wrapper.
    /// </summary>
    private readonly IServiceProvider<TransactionMonitoringService> tmsProvider;

    /// <summary>
    /// No argument is checked here, so a null among the ten directly resolved providers shows up
    /// only later, when Get calls it.
    /// </summary>
    public NewTransactionDelegate_Factory(MembersInjector<NewTransactionDelegate> newTransactionDelegateMembersInjector, IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<NewTransactionIdManager> idManagerProvider, IServiceProvider<CustomExternalCallDelegate> customExternalCallDelegateProvider, IServiceProvider<AsyncCorrelationADDRepository> asyncCorrelationADDRepositoryProvider, IServiceProvider<AsyncPayloadContextMap> asyncPayloadContextMapProvider, IServiceProvider<ThreadLocalManager> threadLocalManagerProvider, IServiceProvider<AsyncTransactionUtil> asyncTransactionUtilProvider, IServiceProvider<DisablingHeaderReader> disablingHeaderReaderProvider, IServiceProvider<ServiceEndpointDetector> serviceEndpointDetectorProvider, IServiceProvider<TransactionMonitoringService> tmsProvider)
    {
      this.newTransactionDelegateMembersInjector = newTransactionDelegateMembersInjector;
      this.configManagerProvider = configManagerProvider;
      this.schedulerManagerProvider = schedulerManagerProvider;
      this.idManagerProvider = idManagerProvider;
      this.customExternalCallDelegateProvider = customExternalCallDelegateProvider;
      this.asyncCorrelationADDRepositoryProvider = asyncCorrelationADDRepositoryProvider;
      this.asyncPayloadContextMapProvider = asyncPayloadContextMapProvider;
      this.threadLocalManagerProvider = threadLocalManagerProvider;
      this.asyncTransactionUtilProvider = asyncTransactionUtilProvider;
      this.disablingHeaderReaderProvider = disablingHeaderReaderProvider;
      this.serviceEndpointDetectorProvider = serviceEndpointDetectorProvider;
      this.tmsProvider = tmsProvider;
    }

    public NewTransactionDelegate Get()
    {
      // Each call resolves the ten eager providers anew, so the delegate receives whatever
      // instances they hand out at that moment. For example, calling Get twice builds two
      // delegates and queries each of those ten providers twice. The argument order must match the
      // NewTransactionDelegate constructor's parameter list.
      return MembersInjectors.injectMembers<NewTransactionDelegate>(this.newTransactionDelegateMembersInjector, new NewTransactionDelegate(this.configManagerProvider.Get(), this.schedulerManagerProvider.Get(), this.idManagerProvider.Get(), this.customExternalCallDelegateProvider.Get(), this.asyncCorrelationADDRepositoryProvider.Get(), this.asyncPayloadContextMapProvider.Get(), this.threadLocalManagerProvider.Get(), this.asyncTransactionUtilProvider.Get(), this.disablingHeaderReaderProvider.Get(), this.serviceEndpointDetectorProvider.Get(), DoubleCheckHelper.lazy<TransactionMonitoringService>(this.tmsProvider)));
    }

    /// <summary>
    /// Static counterpart of the constructor returning the Factory interface; it adds no checks or
    /// caching, so two create calls yield two independent factories over the same providers.
    /// </summary>
    [PublicAPI]
    public static Factory<NewTransactionDelegate> create(MembersInjector<NewTransactionDelegate> newTransactionDelegateMembersInjector, IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<NewTransactionIdManager> idManagerProvider, IServiceProvider<CustomExternalCallDelegate> customExternalCallDelegateProvider, IServiceProvider<AsyncCorrelationADDRepository> asyncCorrelationADDRepositoryProvider, IServiceProvider<AsyncPayloadContextMap> asyncPayloadContextMapProvider, IServiceProvider<ThreadLocalManager> threadLocalManagerProvider, IServiceProvider<AsyncTransactionUtil> asyncTransactionUtilProvider, IServiceProvider<DisablingHeaderReader> disablingHeaderReaderProvider, IServiceProvider<ServiceEndpointDetector> serviceEndpointDetectorProvider, IServiceProvider<TransactionMonitoringService> tmsProvider)
    {
      return new NewTransactionDelegate_Factory(newTransactionDelegateMembersInjector, configManagerProvider, schedulerManagerProvider, idManagerProvider, customExternalCallDelegateProvider, asyncCorrelationADDRepositoryProvider, asyncPayloadContextMapProvider, threadLocalManagerProvider, asyncTransactionUtilProvider, disablingHeaderReaderProvider, serviceEndpointDetectorProvider, tmsProvider);
    }
  }
}
