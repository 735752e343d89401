using System;

namespace com.alvirel.ee.util.dtobootimpl
{

    /// <summary>
    /// Declares the possible BT Types. Should not be used for Controller BT Type determination!
    /// Boot module specific subset of <seealso cref="com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BTEntryPointType"/>.
    /// Used by the boot module.
    /// </summary>
    public enum CallTypeBoot
    {
        /// <summary>
        /// Boot module BT types for several languages and frameworks; not for controller BT type
        /// determination.
        /// </summary>
        SERVLET,
        SERVLET_FILTER,
        EJB,
        POJO,
        SPRING_BEAN,
        SPRING_CONTROLLER,
        SPRING_MVC_DISPATCHER,
        STRUTS_ACTION,
        JMS_MESSAGE_LISTENER,
        WEB_SERVICE,
        JRUBY,
        THRIFT,
        ASPDOTNET,
        POCO,
        WCF,
        COLD_FUSION_SCRIPT,
        COLD_FUSION_FUNCTION,
        /// <summary>
        /// Database BT source </summary>
        DB_CONNECTION,
        /// <summary>
        /// Database BT source </summary>
        STATEMENT,
        /// <summary>
        /// Database BT source </summary>
        RESULT_SET,
        /// <summary>
        /// Database BT source </summary>
        JDBC_DATASOURCE,
        /// <summary>
        /// JNDI BT source </summary>
        INITIAL_CONTEXT,
        /// <summary>
        /// JMS BT source </summary>
        MESSAGE,
        /// <summary>
        /// JMS BT source </summary>
        CONNECTION_FACTORY,
        /// <summary>
        /// JMS BT source </summary>
        MESSAGE_PRODUCER,
        /// <summary>
        /// JMS BT source </summary>
        TOPIC_PUBLISHER,
        /// <summary>
        /// JMS BT source </summary>
        QUEUE_SENDER,
        /// <summary>
        /// PHP entry types, followed by frameworks and other language runtimes.
        /// </summary>
        PHP_HTTP,
        PHP_INTERNAL,
        POPO,
        SYMFONY,
        DRUPAL,
        ZEND,
        CAKEPHP,
        WORDPRESS,
        CODEIGNITER,
        FUELPHP,
        JS,
        PY,
        RUBY,
        CPP,
        /// <summary>
        /// Type used when none of the others applies.
        /// </summary>
        UNDEFINED
    }
}
