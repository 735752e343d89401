/*
 * Builds ServletHttpErrorCodeInterceptor objects for the dagger object graph. Each Get call asks
 * both providers for a ServletURIExtractor and an HTTPErrorCodeReporter and passes them to the
 * interceptor's constructor. It then hands the new object to the members injector so its fields
 * are filled in too. The static create method only wraps the three dependencies in a new factory.
 */
using System;

using AlviRel.Common;
using dagger;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet
{

public sealed class ServletHttpErrorCodeInterceptor_Factory : global::dagger.@internal.Factory<ServletHttpErrorCodeInterceptor>, IServiceProvider<ServletHttpErrorCodeInterceptor>
{
  private readonly global::dagger.MembersInjector<ServletHttpErrorCodeInterceptor> servletHttpErrorCodeInterceptorMembersInjector;
  private readonly IServiceProvider<ServletURIExtractor> uriExtractorProvider;
  private readonly IServiceProvider<HTTPErrorCodeReporter> httpErrorCodeReporterProvider;
  
  public ServletHttpErrorCodeInterceptor_Factory(global::dagger.MembersInjector<ServletHttpErrorCodeInterceptor> servletHttpErrorCodeInterceptorMembersInjector, IServiceProvider<ServletURIExtractor> uriExtractorProvider, IServiceProvider<HTTPErrorCodeReporter> httpErrorCodeReporterProvider)
  {
    this.servletHttpErrorCodeInterceptorMembersInjector = servletHttpErrorCodeInterceptorMembersInjector;
    this.uriExtractorProvider = uriExtractorProvider;
    this.httpErrorCodeReporterProvider = httpErrorCodeReporterProvider;
  }

  public ServletHttpErrorCodeInterceptor Get()
  {
    // Constructor injection happens first and member injection second, so the constructor can't
    // see injected members. The providers are asked again on every call, so whether instances are
    // shared depends only on those providers.
    return global::dagger.@internal.MembersInjectors.injectMembers(this.servletHttpErrorCodeInterceptorMembersInjector, new ServletHttpErrorCodeInterceptor(this.uriExtractorProvider.Get(), this.httpErrorCodeReporterProvider.Get()));
  }

  public static global::dagger.@internal.Factory<ServletHttpErrorCodeInterceptor> create(global::dagger.MembersInjector<ServletHttpErrorCodeInterceptor> servletHttpErrorCodeInterceptorMembersInjector, IServiceProvider<ServletURIExtractor> uriExtractorProvider, IServiceProvider<HTTPErrorCodeReporter> httpErrorCodeReporterProvider)
  {
    return new ServletHttpErrorCodeInterceptor_Factory(servletHttpErrorCodeInterceptorMembersInjector, uriExtractorProvider, httpErrorCodeReporterProvider);
  }
}

}
