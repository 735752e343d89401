/*
 * Dagger factory for ServletURIExtractor. Get builds a new extractor on every call, so no instance
 * is cached or shared.
 */
using System;

using AlviRel.Common;

using dagger;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet
{

    public sealed class ServletURIExtractor_Factory : Factory<ServletURIExtractor>, IServiceProvider<ServletURIExtractor>
{
  public ServletURIExtractor_Factory()
  {
  }

  public ServletURIExtractor Get()
  {
    return new ServletURIExtractor();
  }

  public static Factory<ServletURIExtractor> create()
  {
    return new ServletURIExtractor_Factory();
  }
}
}
