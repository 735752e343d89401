/*
 * Supplies ApiCustomExitInterceptorsHolder objects to the container, each wrapping whatever
 * CustomExternalCallExitInterceptor the stored provider returns on that call.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.custom.api;
using dagger.@internal;
using JetBrains.Annotations;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api
{
  public sealed class ApiCustomExitInterceptorsHolder_Factory : Factory<ApiCustomExitInterceptorsHolder>, IServiceProvider<ApiCustomExitInterceptorsHolder>
  {
    private readonly IServiceProvider<CustomExternalCallExitInterceptor> externalCallInterceptorProvider;

    public ApiCustomExitInterceptorsHolder_Factory(IServiceProvider<CustomExternalCallExitInterceptor> externalCallInterceptorProvider)
    {
      this.externalCallInterceptorProvider = externalCallInterceptorProvider;
    }

    /// <summary>
    /// Each call constructs a new holder and asks the provider for an interceptor again, so whether
    /// holders share one interceptor depends on the provider passed in.
    /// </summary>
    public ApiCustomExitInterceptorsHolder Get()
    {
      return new ApiCustomExitInterceptorsHolder(this.externalCallInterceptorProvider.Get());
    }

    /// <summary>
    /// Static entry point that does the same as the constructor but returns the Factory interface
    /// type.
    /// </summary>
    [PublicAPI]
    public static Factory<ApiCustomExitInterceptorsHolder> create(IServiceProvider<CustomExternalCallExitInterceptor> externalCallInterceptorProvider)
    {
      return new ApiCustomExitInterceptorsHolder_Factory(externalCallInterceptorProvider);
    }
  }
}
