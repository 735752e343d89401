/*
 * Declares contracts that read a method call through IMethodContext and produce descriptive
 * results from it. IMethodContext exposes the instance, any exception, the return value and the
 * indexed parameters. Detectors return IBackendInfo with a display name, and collectors return
 * ISnapshotInfo or its async variants. These results write into a dictionary that the caller
 * passes in, keyed by BackendIdentifyingProperty or SnapshotProperty. Correlation getters and
 * setters read or write a named header through the same context. EnumMember values set the string
 * a data-contract serializer writes for each member.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace AlviRel.Common.Detection
{
    public enum BackendIdentifyingProperty
    {
        [EnumMember(Value = "Host")] Host = 0,
        [EnumMember(Value = "Port")] Port = 1,
        [EnumMember(Value = "Database")] Database = 2,
        [EnumMember(Value = "Url")] Url = 3,
        [EnumMember(Value = "Query String")] QueryString = 4,
        [EnumMember(Value = "Address")] Address = 5,
        [EnumMember(Value = "Path")] Path = 6,
        [EnumMember(Value = "Destination")] Destination = 7,
        /// <summary>
        /// NServiceBusTransport serializes as just Transport, and Destination here shares its
        /// string with SnapshotProperty.NServiceBusDestination.
        /// </summary>
        [EnumMember(Value = "Transport")] NServiceBusTransport = 8,
        [EnumMember(Value = "Base Path")] NServiceBusLearningTransportBasePath = 9,
        [EnumMember(Value = "Vendor")] Vendor = 10,
        [EnumMember(Value = "Topic Name")] TopicName = 11,
    }

    public enum SnapshotProperty
    {
        [EnumMember(Value = "Query Type")] DataBaseQueryType = 0,
        [EnumMember(Value = "Expression")] DataBaseExpression = 1,
        [EnumMember(Value = "Update")] Update = 2,
        [EnumMember(Value = "Send Type")] AzureServiceBusSendType = 3,
        [EnumMember(Value = "Messages Count")] AzureServiceBusMessagesCount = 4,
        [EnumMember(Value = "Sequence Numbers")] AzureServiceBusSequenceNumbers = 5,
        [EnumMember(Value = "Intent")] NServiceBusIntent = 6,
        [EnumMember(Value = "Destination")] NServiceBusDestination = 7,
        [EnumMember(Value = "Message Collected")] MessageCollected = 8,
        [EnumMember(Value = "Safe Reversed Entry")] SafeReversedEntry = 9,
    }

    internal interface IAsyncExitCollector
    {
        IAsyncExitInfo Collect(IMethodContext methodContext);
    }

    /// <summary>
    /// As an ISnapshotInfo it also supplies DetailsString and AddProperties.
    /// </summary>
    public interface IAsyncExitInfo : ISnapshotInfo
    {
        string ContinuationDetails { get; }

        object CorrelationObject { get; }

        object AsyncResult { get; }
    }

    internal interface IAsyncSnapshotCollector
    {
        IAsyncSnapshotInfo Collect(IAsyncResult asyncResult);
    }

    /// <summary>
    /// Its AddProperties matches ISnapshotInfo's, but the interface does not derive from it, so it
    /// cannot be passed where an ISnapshotInfo is expected.
    /// </summary>
    internal interface IAsyncSnapshotInfo
    {
        void AddProperties(IDictionary<SnapshotProperty, string> properties);
    }

    internal interface IBackendCorrelationSetter
    {
        void SetCorrelationHeader(IMethodContext methodContext, string headerName, string headerValue);
    }

    internal interface IBackendDetector
    {
        string TypeName { get; }

        string SubTypeName { get; }

        IBackendInfo Detect(IMethodContext methodContext);
    }

    public interface IBackendInfo
    {
        string DisplayName { get; }

        void AddIdentifyingProperties(IDictionary<BackendIdentifyingProperty, string> properties);
    }

    internal interface ICorrelationGetter
    {
        string GetCorrelationHeader(IMethodContext methodContext, string headerName);
    }

    public interface IMethodContext
    {
        object This { get; }

        Exception ExceptionContent { get; }

        object ReturnValue { get; }

        int ParameterCount { get; }

        object GetParameterValue(int index);
    }

    /// <summary>
    /// TResult is covariant, so an extractor of a derived class can serve where one of its base
    /// class is expected; the class constraint rules out value types.
    /// </summary>
    internal interface IMethodContextExtractor<out TResult> where TResult : class
    {
        TResult Get(IMethodContext methodContext);
    }

    internal interface ISnapshotCollector
    {
        ISnapshotInfo Collect(IMethodContext methodContext);
    }

    public interface ISnapshotInfo
    {
        string DetailsString { get; }

        void AddProperties(IDictionary<SnapshotProperty, string> properties);
    }
}
