/*
 * Supplies CustomExternalCallDelegate objects to the container in two steps. Get constructs the
 * delegate around a DoubleCheckHelper.lazy wrapper of the ApiCustomExitInterceptorsHolder
 * provider. It then passes the delegate to the members injector and returns what injectMembers
 * returns. The factory stores only its two dependencies and keeps no per-call state.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api;
using dagger;
using dagger.@internal;
using JetBrains.Annotations;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api
{
  public sealed class CustomExternalCallDelegate_Factory : Factory<CustomExternalCallDelegate>, IServiceProvider<CustomExternalCallDelegate>
  {
    private readonly MembersInjector<CustomExternalCallDelegate> customExternalCallDelegateMembersInjector;
    private readonly IServiceProvider<ApiCustomExitInterceptorsHolder> apiCustomExitInterceptorsHolderProvider;

    public CustomExternalCallDelegate_Factory(MembersInjector<CustomExternalCallDelegate> customExternalCallDelegateMembersInjector, IServiceProvider<ApiCustomExitInterceptorsHolder> apiCustomExitInterceptorsHolderProvider)
    {
      this.customExternalCallDelegateMembersInjector = customExternalCallDelegateMembersInjector;
      this.apiCustomExitInterceptorsHolderProvider = apiCustomExitInterceptorsHolderProvider;
    }

    public CustomExternalCallDelegate Get()
    {
      // The holder provider is passed through DoubleCheckHelper.lazy instead of being resolved
      // with Get here. The members injector runs only after the constructor has finished, so
      // anything it sets is not yet present while the constructor runs.
      return MembersInjectors.injectMembers<CustomExternalCallDelegate>(this.customExternalCallDelegateMembersInjector, new CustomExternalCallDelegate(DoubleCheckHelper.lazy<ApiCustomExitInterceptorsHolder>(this.apiCustomExitInterceptorsHolderProvider)));
    }

    [PublicAPI]
    public static Factory<CustomExternalCallDelegate> create(MembersInjector<CustomExternalCallDelegate> customExternalCallDelegateMembersInjector, IServiceProvider<ApiCustomExitInterceptorsHolder> apiCustomExitInterceptorsHolderProvider)
    {
      return new CustomExternalCallDelegate_Factory(customExternalCallDelegateMembersInjector, apiCustomExitInterceptorsHolderProvider);
    }
  }
}
