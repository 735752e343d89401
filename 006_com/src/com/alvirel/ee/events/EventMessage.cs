/*
 * Lists the event kinds that agents and the controller report, in comment-marked groups. The
 * groups are server startup and changes to VM options, system properties and environment
 * variables; agent reset, registration and node move results; controller upload and registration
 * limits reached, plus a metric data buffer overflow; and deadlock and JVM crash.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.webservices;
using com.alvirel.ee.controller.api.dto.transientoperations;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.events
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order, 26 in all, so SERVER_STARTUP is 0
    /// and JVM_CRASHED is 25; inserting a member anywhere but the end changes the value of every
    /// member after it.
    /// </summary>
    public enum EventMessage
    {
        SERVER_STARTUP,
        SERVER_VM_STARTUP_OPTIONS_CHANGED,
        SERVER_VM_SYSTEM_PROPERTIES_CHANGED,
        SERVER_ENV_VARS_CHANGED,

        // Application agent events
        APP_AGENT_RESET_SUCCEEDED,
        APP_AGENT_RESET_FAILED,
        APP_AGENT_MOVE_NODE_SUCCEEDED,
        APP_AGENT_MOVE_NODE_FAILED,

        // Machine agent events
        MACHINE_AGENT_RESET_SUCCEEDED,
        MACHINE_AGENT_AUTO_REGISTRATION_FAILED,
        MACHINE_AGENT_MOVE_NODE_SUCCEEDED,
        MACHINE_AGENT_MOVE_NODE_FAILED,

        // Controller Events
        CONTROLLER_EVENT_UPLOAD_LIMIT_REACHED,
        CONTROLLER_RSD_UPLOAD_LIMIT_REACHED,
        CONTROLLER_PSD_UPLOAD_LIMIT_REACHED,
        CONTROLLER_METRIC_REGISTRATION_LIMIT_REACHED,
        CONTROLLER_METRIC_DATA_BUFFER_OVERFLOW,
        CONTROLLER_ERROR_ADD_REG_LIMIT_REACHED,
        CONTROLLER_ASYNC_ADD_REG_LIMIT_REACHED,
        CONTROLLER_STACKTRACE_ADD_REG_LIMIT_REACHED,
        CONTROLLER_MEMORY_ADD_REG_LIMIT_REACHED,
        CONTROLLER_TRACKED_OBJECT_ADD_REG_LIMIT_REACHED,
        CONTROLLER_COLLECTIONS_ADD_REG_LIMIT_REACHED,
        CONTROLLER_SEP_ADD_REG_LIMIT_REACHED,

        //common passthru/agent events
        DEADLOCK,
        JVM_CRASHED
    }
}
