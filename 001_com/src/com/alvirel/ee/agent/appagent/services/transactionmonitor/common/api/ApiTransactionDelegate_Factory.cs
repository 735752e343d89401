/*
 * Supplies ApiTransactionDelegate objects to the container; it has no dependencies, so each Get
 * call simply builds a new one with the parameterless constructor.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api;
using dagger.@internal;
using JetBrains.Annotations;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api
{
  public sealed class ApiTransactionDelegate_Factory : Factory<ApiTransactionDelegate>, IServiceProvider<ApiTransactionDelegate>
  {
    public ApiTransactionDelegate Get()
    {
      return new ApiTransactionDelegate();
    }

    [PublicAPI]
    public static Factory<ApiTransactionDelegate> create()
    {
      return new ApiTransactionDelegate_Factory();
    }
  }
}
