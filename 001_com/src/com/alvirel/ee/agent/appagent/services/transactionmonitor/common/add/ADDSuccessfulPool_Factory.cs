using AlviRel.Common;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.@add
{
/// <summary>
/// A provider for ADDSuccessfulPool.
/// @generated
/// </summary>
public sealed class ADDSuccessfulPool_Factory : Factory<ADDSuccessfulPool>, IServiceProvider<ADDSuccessfulPool>
{
  public ADDSuccessfulPool_Factory()  {
  }

  public ADDSuccessfulPool Get()
  {
    return new ADDSuccessfulPool();
  }

  public static Factory<ADDSuccessfulPool> create()
  {
    return new ADDSuccessfulPool_Factory();
  }
}
}
