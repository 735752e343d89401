/*
 * Declares twenty-seven business transaction kinds.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    public enum BusinessTransactionType
    {
        SERVLET, HTTP, WEB_SERVICE, POJO,
        JMS, EJB, SPRING_BEAN, STRUTS_ACTION,
        ASP_DOTNET, ASP_DOTNET_WEB_SERVICE,
        DOTNET_REMOTING, WCF, DOTNET_JMS,
        POCO, BINARY_REMOTING, PHP_WEB,
        PHP_MVC, PHP_DRUPAL, PHP_WORDPRESS,
        PHP_CLI, PHP_WEB_SERVICE, NODEJS_WEB, NATIVE,
        WEB, PYTHON_WEB, RUBY_WEB, RUBY_RAILS
    }
}
