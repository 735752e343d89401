/*
 * Declares a deprecated list of thirty-five exit point kinds; the System import supplies the
 * Obsolete attribute.
 */
using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    /// <summary>
    /// Without arguments, Obsolete only makes each reference raise a compiler warning.
    /// </summary>
    [Obsolete]
    public enum TransactionExitPointType
    {
        SOCKET, HTTP, CUSTOM, CUSTOM_ASYNC, FILE_SERVER, MAIL_SERVER,
        WEB_SERVICE, ERP, CACHE, WEBSPHERE_MQ, MAINFRAME, TIBCO_ASYNC, TIBCO, ESB,
        SAP, AVRO, THRIFT, CASSANDRA, MQ, JMS, WEBSOCKET, JDBC, RMI, LDAP, CORBA,
        RABBITMQ, ADODOTNET, DOTNETDirectoryServices, DOTNETRemoting, DOTNETMessaging,
        WCF, MSMQ, DB,NETWORK,LOADBALANCER
    }

}
