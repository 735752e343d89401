/*
 * Declares a deprecated list of twenty-six entry point kinds; the System import supplies the
 * Obsolete attribute.
 */
using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    /// <summary>
    /// Obsolete is given no message or error flag, so each use produces a compiler warning, not an
    /// error.
    /// </summary>
    [Obsolete]
    public enum TransactionEntryPointType
    {
        BINARY_REMOTING, SERVLET, STRUTS_ACTION, SPRING_BEAN,
        EJB, POJO, JMS, WEB_SERVICE, ASP_DOTNET, DOTNET_REMOTING,
        ASP_DOTNET_WEB_SERVICE, WCF, DOTNET_JMS, POCO, PHP_WEB, PHP_MVC,
        PHP_DRUPAL, PHP_WORDPRESS, PHP_CLI, PHP_WEB_SERVICE, NODEJS_WEB, NATIVE,
        WEB, PYTHON_WEB, RUBY_WEB, RUBY_RAILS
    }

}
