/*
 * Declares the business-transaction vocabularies: entry types, discovery resolution, request
 * outcomes, snapshot triggers, and an entry-point enum and an exit-point enum, both marked
 * Obsolete. The System import supplies the Obsolete attribute, and any use of those two types
 * raises a compiler warning.
 */
using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    /// <summary>
    /// There are twenty-seven members, and SERVLET = 0. TransactionEntryPointType lacks HTTP and
    /// puts BINARY_REMOTING first, so the numbers do not line up (SERVLET is 0 here and 1 there),
    /// and converting between the two has to go by name.
    /// </summary>
    public enum BusinessTransactionType
    {
        SERVLET,
        HTTP,
        WEB_SERVICE,
        POJO,
        JMS,
        EJB,
        SPRING_BEAN,
        STRUTS_ACTION,
        ASP_DOTNET,
        ASP_DOTNET_WEB_SERVICE,
        DOTNET_REMOTING,
        WCF,
        DOTNET_JMS,
        POCO,
        BINARY_REMOTING,
        PHP_WEB,
        PHP_MVC,
        PHP_DRUPAL,
        PHP_WORDPRESS,
        PHP_CLI,
        PHP_WEB_SERVICE,
        NODEJS_WEB,
        NATIVE,
        WEB,
        PYTHON_WEB,
        RUBY_WEB,
        RUBY_RAILS,
    }

    /// <summary>
    /// FIRST_ENTRY_POINT = 0 is the resolution an unset field holds.
    /// </summary>
    public enum DiscoveryResolution
    {
        FIRST_ENTRY_POINT,
        FIRST_INVOCATION_OF_ENTRY_POINT_TYPE,
        ALL_ENTRY_POINT_INVOCATIONS,
    }

    /// <summary>
    /// NORMAL = 0, so a request outcome that is never set reads as normal.
    /// </summary>
    public enum RequestUserExperience
    {
        NORMAL,
        SLOW,
        VERY_SLOW,
        ERROR,
        STALL,
        BUSINESS_ERROR,
    }

    /// <summary>
    /// There are sixteen snapshot triggers, from SLA_FAILURE = 0 to CONTINUING = 15.
    /// </summary>
    public enum SnapshotPolicy
    {
        SLA_FAILURE,
        TIME_SAMPLING,
        ERROR_SAMPLING,
        STALL_SAMPLING,
        OCCURRENCE_SAMPLING,
        ON_DEMAND,
        HOTSPOT,
        HOTSPOT_LEARN,
        APPLICATION_STARTUP,
        SLOW_DIAGNOSTIC_SESSION,
        ERROR_DIAGNOSTIC_SESSION,
        POLICY_FAILURE_DIAGNOSTIC_SESSION,
        DIAGNOSTIC_SESSION,
        INFLIGHT_SLOW_SESSION,
        CROSS_APP_POLICY,
        CONTINUING,
    }

    /// <summary>
    /// Every reference to this type compiles with an Obsolete warning. It has twenty-six members,
    /// one fewer than BusinessTransactionType.
    /// </summary>
    [Obsolete]
    public enum TransactionEntryPointType
    {
        BINARY_REMOTING,
        SERVLET,
        STRUTS_ACTION,
        SPRING_BEAN,
        EJB,
        POJO,
        JMS,
        WEB_SERVICE,
        ASP_DOTNET,
        DOTNET_REMOTING,
        ASP_DOTNET_WEB_SERVICE,
        WCF,
        DOTNET_JMS,
        POCO,
        PHP_WEB,
        PHP_MVC,
        PHP_DRUPAL,
        PHP_WORDPRESS,
        PHP_CLI,
        PHP_WEB_SERVICE,
        NODEJS_WEB,
        NATIVE,
        WEB,
        PYTHON_WEB,
        RUBY_WEB,
        RUBY_RAILS,
    }

    /// <summary>
    /// This type is also Obsolete, with thirty-five exit kinds from SOCKET = 0 to LOADBALANCER =
    /// 34. Mixed-case names such as DOTNETRemoting appear exactly as written in ToString output.
    /// </summary>
    [Obsolete]
    public enum TransactionExitPointType
    {
        SOCKET,
        HTTP,
        CUSTOM,
        CUSTOM_ASYNC,
        FILE_SERVER,
        MAIL_SERVER,
        WEB_SERVICE,
        ERP,
        CACHE,
        WEBSPHERE_MQ,
        MAINFRAME,
        TIBCO_ASYNC,
        TIBCO,
        ESB,
        SAP,
        AVRO,
        THRIFT,
        CASSANDRA,
        MQ,
        JMS,
        WEBSOCKET,
        JDBC,
        RMI,
        LDAP,
        CORBA,
        RABBITMQ,
        ADODOTNET,
        DOTNETDirectoryServices,
        DOTNETRemoting,
        DOTNETMessaging,
        WCF,
        MSMQ,
        DB,
        NETWORK,
        LOADBALANCER,
    }
}
